using C1.Win.C1Command;
using C1.Win.C1Input;
using C1.Win.C1Ribbon;
using ExtendedPanel;
using PelviNor;
using Section = SyvoLia.Baseclasses.Section;
using SyvoLia.Baseclasses;
using SyvoLia.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Extensions {
    #region General class handling interface-relevant actions
	/// <summary>
	/// Prepared 3D-frontend that is mainly intended for developers. Handles user-interface functions.
	/// </summary>
	public partial class DeveloperGUI : UserControl, UserInterface, DualBackgroundControl {
        #region Methods of the interface to enhance flexibility
		
		/// <summary>
		/// Creates a floating frame for the specified control.
		/// </summary>
		/// <param name="guiControl">The GUI control the frame is wrapped around.</param>
		/// <param name="title">The title of the frame window.</param>
		/// <param name="blockingDisplay">Whether the window is blocking or can be unfocused.</param>
		/// <param name="resizable">Determines if the window is resizable or not.</param>
		/// <returns>The frame that contains the control in a floating window.</returns>
		public Form CreateSubForm(UserControl guiControl, string title, bool blockingDisplay, bool resizable) {
			//Initialisation
			Form subForm = new Form();
			subForm.Text = title;
			// Owner keeps the frame above the hosting form; it is null when this control is not
			// yet on a form, and then no icon is copied.
			subForm.Owner = FindForm();
			subForm.MaximizeBox = false;
			if (subForm.Owner != null) {
				subForm.Icon = subForm.Owner.Icon;
			}
			// Client size is taken before docking, so the frame opens at the control's current
			// size.
			subForm.ClientSize = guiControl.Size;

			//Special handling for controls that are based on DualBackgroundControl
			if (guiControl is DualBackgroundControl) {
				((DualBackgroundControl)guiControl).PanelBackColor = PanelBackColor;
				((DualBackgroundControl)guiControl).PanelCornerStyle = PanelCornerStyle;
			}
			//All controls are dual-backgroundcompliant
			guiControl.BackColor = FrameBackColor;

			//Don't forget about the docking
			guiControl.Dock = DockStyle.Fill;

			//Add to form
			subForm.Controls.Add(guiControl);

			//Set resizability
			if (resizable) {
				subForm.FormBorderStyle = FormBorderStyle.Sizable;
			} else {
				subForm.FormBorderStyle = FormBorderStyle.FixedDialog;
			}

			subForm.Load += new System.EventHandler(subForm_Load);

			//Display the frame, either blocking or normal mode
			if (blockingDisplay) {
				// ShowDialog blocks until the frame closes, so the returned form is already closed
				// in blocking mode.
				subForm.ShowDialog();
			} else {
				subForm.Show();
			}

			return subForm;
		}

		/// <summary>
		/// Saves the full view settings of the 3D-outputs including visibility and navigation info.
		/// </summary>
		/// <returns>Opaque data of the stored settings.</returns>
		public byte[] GetViewSettings() {
			ViewPanel[] panels;

			byte[] result;

			try {
				// Every AddObject below goes into this stream; the order must match the Next()
				// calls in SetViewSettings exactly.
				Cloning.OpenStream();
				
#region Version for View-Config savings
				// Version written first so SetViewSettings can pick the matching read branch;
				// raising it needs a new case in both methods, and readers reject any version they
				// have no case for.
				int version = 2;

				Cloning.AddObject(version);		//Store version information of the encapsulated data

				panels = ModelView.GetViews();

				switch (version) {
					case 1: {
						Cloning.AddObject((int)interfaceManager.GetDisplayMode());
						for (int pan = 0; pan < panels.Length; pan++) {
							Cloning.AddObject(panels[pan].GetView());
						}
						break;
					}
					case 2: {
						Cloning.AddObject((int)interfaceManager.GetDisplayMode());
						for (int pan = 0; pan < panels.Length; pan++) {
							Cloning.AddObject(panels[pan].GetView());
						}

						ViewGraphics[] viewFeatureSet = ModelView.ViewFeatureSet;
						// Length is written before the flags so the reader knows how many booleans
						// follow.
						Cloning.AddObject(viewFeatureSet.Length);
						for (int fea = 0; fea < viewFeatureSet.Length; fea++) {
							Cloning.AddObject(viewFeatureSet[fea].IsVisible());
						}

						//The alternative IsVisible part from the original grid object
						Cloning.AddObject((Grid)viewFeatureSet[(int)ViewFeatures.GRID]);

						break;
					}
				}
#endregion

				logger.InfoFormat("Saving 3D-view configuration.");

				result = Cloning.CloseStream();

			} catch (System.Exception expExport) {
				System.Console.WriteLine("Warning: Unable to save 3D-view configuration!");
				logger.ErrorFormat(
					"Unable to save 3D-view configuration! Error: {0}",
					expExport
				);
				// Null signals failure to the caller; nothing is thrown from here.
				result = null;
			}

			return result;
		}

		/// <summary>
		/// Applies the full view settings of the 3D-outputs including visibility and navigation info.
		/// </summary>
		/// <param name="data">Opaque data of the stored settings.</param>
		public void SetViewSettings(byte[] data) {
			try {
				Cloning.OpenStream(data);

#region Version for View-Config reading

				// Get version information for the encapsulated data
				int version = (int)Cloning.Next();
				
				ViewPanel[] panels = ModelView.GetViews();
				switch (version) {
					case 1: {
						int totalModeModification = (int)Cloning.Next();

						// Configs are read for as many panels as exist now; data saved with a
						// different panel count will misalign the reads.
						PelviNor.View[] configs = new PelviNor.View[panels.Length];
						for (int pan = 0; pan < configs.Length; pan++) {
							configs[pan] = (PelviNor.View)Cloning.Next();
						}

						// Version 1 data has no feature flags, so all features are hidden and the
						// direction button unchecked after the views are applied.
						Cloning.CloseStream();

						SetDisplayMode((DisplayLayoutMode)totalModeModification);
						for (int pan = 0; pan < panels.Length; pan++) {
							panels[pan].SetView(configs[pan]);
						}

						//Fake-disable grid in V1
						ViewGraphics[] features = ModelView.ViewFeatureSet;
						for (int set = 0; set < features.Length; set++) {
							features[set].SetVisible(false);
						}
						ShowDirection(false);

						break;
					}
					case 2: {
						int totalModeModification = (int)Cloning.Next();

						PelviNor.View[] configs = new PelviNor.View[panels.Length];
						for (int pan = 0; pan < configs.Length; pan++) {
							configs[pan] = (PelviNor.View)Cloning.Next();
						}

						// Stored count may differ from the current feature set; the smaller of the
						// two lengths is applied below, so extra stored flags are ignored and
						// extra current features keep their state.
						int viewFeatureSetLength = (int)Cloning.Next();
						bool[] viewFeatureVisible = new bool[viewFeatureSetLength];
						for (int fea = 0; fea < viewFeatureSetLength; fea++) {
							viewFeatureVisible[fea] = (bool)Cloning.Next();
						}

						// The grid object is read even when it is later discarded, because the
						// stream is strictly sequential and CloseStream follows.
						Grid backupGridSettings = (Grid)Cloning.Next();
						// Forces the ID back to the grid slot so the restored object keeps the
						// FLAT/BODY information of the original grid location.
						backupGridSettings.ID = ViewFeatures.GRID;		//Adopt FLAT/BODY information from original location

						// Stream is closed before any view is touched, so a read failure leaves
						// panels and features unchanged.
						Cloning.CloseStream();

						SetDisplayMode((DisplayLayoutMode)totalModeModification);
						
						for (int pan = 0; pan < panels.Length; pan++) {
							panels[pan].SetView(configs[pan]);
						}

						ViewGraphics[] features = ModelView.ViewFeatureSet;

						int loopCount = viewFeatureVisible.Length;
						if (features.Length < loopCount) {
							loopCount = features.Length;
						}
						for (int set = 0; set < loopCount; set++) {
							// The comparison feature is never restored from saved settings; its
							// visibility stays as it currently is.
							if (set != (int)ViewFeatures.COMPARISON) {
								features[set].SetVisible(viewFeatureVisible[set]);
							}
						}

						// The grid state is taken from the feature array after restoring, not from
						// the stored flags, so the listener and buttons match what is actually
						// shown.
						eventManager.ActionPerformed(CommandsAndStates.ShowGrids, features[(int)ViewFeatures.GRID].Visible);
						ShowCommand(CommandsAndStates.ShowGrids);
						ShowCommand(CommandsAndStates.ShowDirection);

						try {
							// Probes the restored grid; a NullReferenceException here leaves the
							// existing grid object in place instead of replacing it.
							backupGridSettings.IsVisible(Projection.Perspective);
							features[(int)ViewFeatures.GRID] = backupGridSettings;
						} catch (System.NullReferenceException) {	//No further action, because backup grid
							//must not be applied.
						}

						break;
					}

					default: {
						// Closes the stream opened above before throwing; the outer catch then
						// only logs, so callers see no exception.
						Cloning.CloseStream();		//Make an undo for Cloning.OpenStream()
						throw new System.Exception("Not supported version for view class!");
					}
				}
#endregion

				logger.InfoFormat("Saved 3D-view configuration has been applied.");

			} catch (System.Exception expApply) {
				System.Console.WriteLine("Warning: Unable to apply saved 3D-view configuration!");
				logger.ErrorFormat(
					"Unable to apply saved 3D-view configuration! Error: {0}",
					expApply
				);
			}
		}

		/// <summary>
		/// Sets the way the main 3D-view is displayed.
		/// </summary>
		/// <param name="mode">The specified display mode for the main 3D-View.</param>
		public void SetDisplayMode(DisplayLayoutMode mode) {
			interfaceManager.SetDisplayMode(mode);
		}

		/// <summary>
		/// Sets the way the 3D-views are displayed.
		/// </summary>
		/// <param name="option">The specified display.</param>
		public void SetDisplayMode(DevManager.Display option) {
			interfaceManager.SetDisplayMode(option);
		}

		/// <summary>
		/// Sets several types of display patterns in 3D-view.
		/// </summary>
		/// <param name="viewLayout">Add only one panel, if constructor has initialize. on inner run.</param>
		/// <see cref="PelviNor.ViewLayout"/>
		public void SetViewDisplayPattern(ViewLayout viewLayout) {
			interfaceManager.SetViewCollection(viewLayout);
		}

		/// <summary>
		/// See MainFrame.SetDisplayPattern for the documentation.
		/// </summary>
		/// <param name="type"></param>
		public void TestCreateLayout(DrawingModel type) {
			TriggerEvent(CommandsAndStates.TEST_CREATE_VIEW_LAYOUT, (int)type);
		}
		/// <summary>
		/// Updates the vehicles, section- and stationlist inside the model.
		/// </summary>
		public void ContentChanged() {
			interfaceManager.ContentChanged();
		}

		/// <summary>
		/// Registers an adapted section format.
		/// </summary>
		/// <param name="template">Section-type that shall be drawn for ALL sections.</param>
		public void SetSectionBase(Section template) {
			interfaceManager.SetSection(template);
		}

		/// <summary>
		/// Process the specified list of vehicles, and distributes them to the regarded drawing instances.
		/// </summary>
		/// <param name="objects">Vehicles on the route.</param>
		public void SetVehicles(MovingObject[] objects) {
			// Colour table is read on every call and handed with the vehicles to a new handler
			// over the current model.
			List<int[]> colours = Colour.ReadColourTable();
			new CommandHandler(ModelContent).SetVehicles(objects, colours);
		}

		/// <summary>
		/// Adds object details to its responding list.
		/// </summary>
		/// <param name="obj">Object the user added to the model or the solution</param>
		public void AddObject(string obj) {
			ListView objectList = listViewObjects;
			objectList.Items.Add(obj);
		}
		
		public void AddObjects(string[] objects) {
			ListView objectList = listViewObjects;
			for (int index = 0, max = objects.Length; index < max; index++) {
				objectList.Items.Add(objects[index]);
			}
		}

		/// <summary>
		/// Adds a MovingObject to models.
		/// </summary>
		/// <param name="items">Station that shall be added to the respective element list.</param>
		public void AddObjects(List<MovingObject> items) {
			interfaceManager.AddObjects(items);
		}

		/// <summary>
		/// Removes a MovingObject from models.
		/// </summary>
		/// <param name="station">Station that shall be removed from the respective element list.</param>
		public void RemoveObject(MovingObject station) {
			interfaceManager.RemoveObject(station);
		}

		/// <summary>
		/// Removes Sections from element list.
		/// </summary>
		/// <param name="sections">Sections that are deleted from the model.</param>
		public void RemoveSections(ArrayList sections) {
			interfaceManager.RemoveSections(sections);
		}
		/// <summary>
		/// Informs the GUI about changes in a facetable profile so that
		/// the respective previews can be updated.
		/// </summary>
		/// <param name="fp">Changed profile.</param>
		public void FaceProfileChanged(FaceProfile fp) {
			// Only active when section width is enabled; otherwise cached drawings are left as
			// they are.
			if (AdvancedFeatures.EnableSectionWidth) {
				Guid changedProfile = fp.GUID;

				SceneGraph model = ModelContent;
				for (int sec = 0, max = model.SectionCount; sec < max; sec++) {
					Section regard = model.GetSection(sec);
					if (regard is SectionData
						&& ((SectionData)regard).FaceProfileGuid == changedProfile) {

						// Clearing the cache makes sections using the changed profile redraw with
						// the new shape; other sections are untouched.
						regard.ClearDrawingCache();
					}
				}
			}
		}

		/// <summary>
		/// Massagesearch method for an element with special ID.
		/// </summary>
		/// <param name="id">Identification.</param>
		/// <param name="positionAndZoom">Whether the searched item is centered and zoomed or not.</param>
		/// <returns>Response if element has been found.</returns>
		public bool FindID(Guid id, bool positionAndZoom) {
			SceneGraph model = ModelContent;
			// Selection is cleared first, so a failed search leaves nothing selected.
			model.GetSelection().Clear();

			// Search order is scene items, then sections, then graph elements; the first match
			// wins and the rest are not searched.
			SceneElement item = model.FindItem(id);
			if (item != null) {
				model.GetSelection().AddObject(item);
				if (positionAndZoom) {
					TriggerEvent(CommandsAndStates.Zoom);
				}
				RepaintAll();
				return true;
			}

			Section section = model.FindSection(id);
			if (section != null) {
				model.GetSelection().AddSection(section);
				if (positionAndZoom) {
					TriggerEvent(CommandsAndStates.Zoom);
				}
				RepaintAll();
				return true;
			}

			Graph graph = model.GetGraph().FindElement(id);
			if (graph != null) {
				model.GetSelection().AddGraph(graph);
				if (positionAndZoom) {
					TriggerEvent(CommandsAndStates.Zoom);
				}
				RepaintAll();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Interaction to use another MovingObject or section in the 3D-view. Marker is set to these.
		/// </summary>
		/// <param name="section">Section to be marked.</param>
		public void Select(Section section) {
			SceneEvent select = new SceneEvent(SceneEvent.EventSet.SECTION, SceneEvent.EventType.ADD, section);
			ApplySelectionEvent(select);
		}

		/// <summary>
		/// Interaction to deselect a section in the 3D-view. Marker is removed from this.
		/// </summary>
		/// <param name="section"></param>
		public void Unselect(Section section) {
			SceneEvent unselect = new SceneEvent(SceneEvent.EventSet.SECTION, SceneEvent.EventType.DELETE, section);
			ApplySelectionEvent(unselect);
		}

		/// <summary>
		/// Interaction to use another MovingObject or station in the 3D-view. Marker is set to these.
		/// </summary>
		/// <param name="station">Station to be marked.</param>
		public void Select(MovingObject station) {
			SceneEvent select = new SceneEvent(SceneEvent.EventSet.OBJECT, SceneEvent.EventType.ADD, station);
			ApplySelectionEvent(select);
		}

		/// <summary>
		/// Interaction to deselect a station in the 3D-view. Marker is removed from this.
		/// </summary>
		/// <param name="station"></param>
		public void Unselect(MovingObject station) {
			SceneEvent unselect = new SceneEvent(SceneEvent.EventSet.OBJECT, SceneEvent.EventType.DELETE, station);
			ApplySelectionEvent(unselect);
		}

		/// <summary>
		/// Selects a vehicle inside the view.
		/// </summary>
		/// <param name="vehicle"></param>
		public void SelectVehicle(MovingObject vehicle) {
			SceneEvent select = new SceneEvent(SceneEvent.EventSet.VEHICLE, SceneEvent.EventType.ADD, vehicle);
			ApplySelectionEvent(select);
		}

		/// <summary>
		/// Unselects a vehicle inside the view.
		/// </summary>
		/// <param name="vehicle"></param>
		public void UnselectVehicle(MovingObject vehicle) {
			SceneEvent unselect = new SceneEvent(SceneEvent.EventSet.VEHICLE, SceneEvent.EventType.DELETE, vehicle);
			ApplySelectionEvent(unselect);
		}

		/// <summary>
		/// Removes all selected items.
		/// </summary>
		public void ClearSelection() {
			SceneEvent unselect = new SceneEvent(SceneEvent.EventType.CLEAR);
			ApplySelectionEvent(unselect);
		}

		/// <summary>
		/// Applies a selection event on the model's SceneSelection.
		/// </summary>
		/// <param name="action">The action that affects the model's SceneSelection.</param>
		public void ApplySelectionEvent(SceneEvent action) {
			// All selection changes go through the backlog followed by a full repaint, so every
			// view shows the marker change.
			ModelContent.GetSelection().Backlog(action);
			RepaintAll();
		}
		#endregion

		#region Interface properties passed to other classes

        #region Class references
		/// <summary>
		/// Gets the interfaceManager which controls the GUI.
		/// </summary>
		/// <returns>Manager class for the GUI.</returns>
		public DevManager GetManager() {
			return interfaceManager;
		}
		/// <summary>
		/// Gets the panel for the 3D-View.
		/// </summary>
		/// <returns>Panel where the 3D-views are displayed.</returns>
		public System.Windows.Forms.Panel GetViewArea() {
			return panelViews;
		}
		/// <summary>
		/// Gets the object list for the sections and stations.
		/// </summary>
		/// <returns>The panel where the section and station list are displayed.</returns>
		public System.Windows.Forms.Panel GetObjectArea() {
			return panelLeft;
		}
		/// <summary>
		/// Gets the command container for the 3d-View
		/// </summary>
		/// <returns>Command Bar for the GUI.</returns>
		public System.Windows.Forms.Panel GetCommandArea() {
			return c1CommandDockTop;
		}
		/// <summary>
		/// Gets the context-menu for a section.
		/// </summary>
		/// <returns>Section menu.</returns>
		public C1ContextMenu GetSectionMenu() {
			return c1RightClickSectionMenu;
		}
		/// <summary>
		/// Gets the context-menu for a station.
		/// </summary>
		/// <returns></returns>
		public C1ContextMenu GetObjectMenu() {
			return c1RightClickObjectMenu;
		}
		/// <summary>
		/// Gets the empty context-menu.
		/// </summary>
		/// <returns></returns>
		public C1ContextMenu GetNoMenu() {
			return c1RightClickNothingMenu;
		}

		/// <summary>
		/// Gets the context-menu for a MovingElement.
		/// </summary>
		/// <returns>MovingElement menu.</returns>
		public C1ContextMenu GetElementMenu() {
			return c1RightClickElementMenu;
		}

		/// <summary>
		/// Gets the context-menu for an intersection.
		/// </summary>
		/// <returns>Intersection menu.</returns>
		public C1ContextMenu GetIntersectionMenu() {
			return c1RightClickIntersection;
		}
		public C1ContextMenu GetImageMenu() {
			return c1RightClickImageMenu;
		}

		/// <summary>
		/// Returns the default menu links to test.
		/// </summary>
		/// <returns></returns>
		public C1CommandLink[] GetMenu() {
			return new C1CommandLink[] { c1CommandLink3DFileMenu };
		}

		/// <summary>
		/// Gets the menu access link for a specific option.
		/// </summary>
		/// <returns>Command that produce a menu, independent from type.</returns>
		public C1CommandLink GetMenu(MenuBar option) {
			switch (option) {
				case MenuBar.MENU:
					// A link is returned only if its command is enabled; otherwise callers get
					// null.
					if (c1CommandLinkFileMenu.Command.Enabled) {
						return c1CommandLinkFileMenu;
					}
					break;
				case MenuBar.RIBBON:
					if (c1CommandLink3DMenu.Command.Enabled) {
						return c1CommandLink3DMenu;
					}
					break;
			}
			return null;
		}

		/// <summary>
		/// Gets the RibbonGroup for a specific option.
		/// </summary>
		/// <param name="option">Either MENU or RIBBON.</param>
		/// <returns>Group containing extension buttons.</returns>
		public RibbonGroup GetRibbonGroup(MenuBar option) {
			switch(option) {
				case MenuBar.MENU: {
					// The MENU option has no ribbon group, so this always ends with null.
					if (c1CommandLinkFileMenu.Command.Enabled) {
						break;
					}
					break;
				}
				case MenuBar.RIBBON: {
					if (c1CommandLink3DMenu.Command.Enabled) {
						return ribbonGroupVisualization;
					}
					break;
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the C1ToolBar's of GUI.
		/// </summary>
		/// <returns>Array consisting of C1ToolBar's</returns>
		public C1ToolBar[] GetToolBar() {
			return new C1.Win.C1Command.C1ToolBar[] { c1ToolBarTop, c1ToolBarBottom, c1ToolBarShow, c1ToolBarObject, c1ToolBarShowHide };
		}
        #endregion
        #region Right Click Menus

        /// <summary>
        /// Shows context menu on right click on a section and behaviour in dependence of its attributes.
        /// </summary>
        /// <param name="panel">Section that was right clicked.</param>
        /// <param name="mousePos">Position of the mouse click.</param>
        /// <param name="development">Selected section referenced as developer section.</param>
        /// <param name="directed">Sections that is directed.</param>
        /// <param name="undirected">Sections with unknown orientation permitted.</param>
        /// <param name="enableStartpoint">Switch on/off the option to set the starting point.</param>
        public void PopupSection(ViewPanel panel, Point mousePos,
			bool development, bool directed, bool undirected,
			bool enableStartpoint, bool enableValidateSection,
			bool visible, bool bSection
		) {

			// Checked state of one-way is kept unchanged unless development mode is on, while its
			// enabled state always follows the section.
			if (enableDevelopment) {
				c1CommandOneWay.Checked = development && directed;
			}
			c1CommandOneWay.Enabled = development;

			c1CommandTwoWay.Checked = development && undirected;
			c1CommandTwoWay.Enabled = development;
			
			c1CommandChangeDirection.Enabled = development && directed;
			c1CommandSetStartpoint.Enabled = enableStartpoint;
			c1CommandValidateSection.Enabled = enableValidateSection;
			// Visibility toggling follows the start-point flag rather than its own parameter.
			c1CommandVisible.Enabled = enableStartpoint;
			c1CommandVisible.Checked = enableStartpoint && visible;
			c1Command1SetAsNewSection.Visible = bSection;

			// BeforeContextMenuPopupEvent lets an extension adjust the menu before it is shown; it is skipped when unset.
			if (BeforeContextMenuPopupEvent != null) {
				BeforeContextMenuPopupEvent(c1RightClickSectionMenu, ContextMenuTypeEnum.SectionSelected);
			}

			GetSectionMenu().ShowContextMenu(panel, mousePos);
		}
		/// <summary>
        /// Shows context menu on right click on a Station.
		/// </summary>
		/// <param name="panel"></param>
		/// <param name="mousePos"></param>
		/// <param name="visible"></param>
		public void PopupStation(ViewPanel panel, Point mousePos, bool visible) {
			c1CommandVisible.Checked = visible;


			if (BeforeContextMenuPopupEvent != null) {
				BeforeContextMenuPopupEvent(c1RightClickObjectMenu, ContextMenuTypeEnum.ObjectSelected);
			}

			GetObjectMenu().ShowContextMenu(panel, mousePos);
		}
		/// <summary>
        /// Instantiate the empty context menu which only allows to create new section. For future development, other options are also included.
		/// </summary>
		/// <param name="panel">Panel (-> menu strip) etc.</param>
		/// <param name="mousePos">Cursor position on the screen.</param>
		public void PopupNothing(ViewPanel panel, Point mousePos) {
			if (BeforeContextMenuPopupEvent != null) {
				BeforeContextMenuPopupEvent(c1RightClickNothingMenu, ContextMenuTypeEnum.NoneSelected);
			}

			// Paste is enabled only while the clipboard holds copy data, evaluated at each popup.
			c1CommandPasteSection.Enabled = CopyPasteTool.ClipboardContainsData;
			GetNoMenu().ShowContextMenu(panel, mousePos);
		}
		/// <summary>
		/// Instantiate a MovingElement-Popup at cursor positiion.
		/// </summary>
		/// <param name="showDistance">Determines whether option shall be enabled.</param>
		public void PopupElements(ViewPanel panel, Point mousePos, bool showDistance) {
			c1CommandShowDistance.Enabled = showDistance;
			GetElementMenu().ShowContextMenu(panel, mousePos);
		}
		/// <summary>
		/// Instantiate an Intersection-Popup at cursor positiion.
		/// </summary>
		/// <param name="panel">Panel the menu is shown on.</param>
		/// <param name="mousePos">Cursor position on the screen.</param>
		/// <param name="iList">List of connections that are next to each other.</param>
		public void PopupIntersections(ViewPanel panel, Point mousePos, List<Guid> iList) {
			// Kept so later intersection menu commands act on the connections under the cursor.
			currentIntersection = iList;

			GetIntersectionMenu().ShowContextMenu(panel, mousePos);
		}
		/// <summary>
		/// Instantiate an Image-Popup at cursor position.
		/// </summary>
		/// <param name="panel"></param>
		/// <param name="mousePos"></param>
		public void PopupImages(ViewPanel panel, Point mousePos) {
			GetImageMenu().ShowContextMenu(panel, mousePos);
		}
        #endregion

        #region Private interface properties
        /// <summary>
        /// Sets the ActionListener in use by this interface.
        /// </summary>
        /// <param name="manager">The ActionListener that takes actions from this interface.</param>
        public void SetManager(PelviNor.ActionListener manager) {
			eventManager = manager;
		}
		/// <summary>
		/// Manage location of panels (depends on device idea).
		/// </summary>
		/// <param name="panels"></param>
		public void SetViewPanels(ViewPanel[] panels) {
		}
		/// <summary>
		/// Checks or unchecks the showDirection-Button.
		/// </summary>
		/// <param name="check"></param>
		public void ShowDirection(bool check) {
			// The click handler is detached while the state changes, so setting the check does not
			// send a command back to the listener.
			c1CommandDirection.Click -= new ClickEventHandler(c1CommandDirection_Click);
			c1CommandDirection.Checked = check;
			ribbonButtonShowDirection.Pressed = check;
			c1CommandDirection.Click += new ClickEventHandler(c1CommandDirection_Click);
		}

		/// <summary>
		/// Checks or unchecks the the background toggle-Button.
		/// </summary>
		/// <param name="check">Determines if the background shall be changed or not.</param>
		public void ShowBackground(bool check) {
			// Same detaching as for the direction button, so the background is not toggled again.
			c1CommandBackground.Click -= new ClickEventHandler(ToggleBackground);
			c1CommandBackground.Checked = check;
			ribbonButtonToggleBackground.Pressed = check;
			c1CommandBackground.Click += new ClickEventHandler(ToggleBackground);
		}

		/// <summary>
		/// Empty method to satisfy the UserInterface.
		/// </summary>
		public void Repaint() {
			// Method empty to satisfy the UserInterface.
		}

		/// <summary>
		/// Repaints the last updated ViewPanel.
		/// </summary>
		public void Repaint(ViewPanel panel) {
			ModelView.Repaint(panel);
		}

		/// <summary>
		/// Repaints all visible 3D-Views.
		/// </summary>
		public void RepaintAll() {
			ModelView.RepaintAll();
		}
        #endregion

        #region Event related methods
		/// <summary>
		/// Notifies the ActionListener that an event has taken place.
		/// </summary>
		/// <param name="command">The event that was send to the listener.</param>
		public void TriggerEvent(CommandsAndStates command) {
			// eventManager is set by SetManager; calls before that have no listener to reach.
			eventManager.ActionPerformed(command);
		}

		/// <summary>
		/// Notifies the ActionListener that an event has taken place.
		/// </summary>
		/// <param name="command">The event that was send to the listener.</param>
		/// <param name="param">A parameter providing additional information.</param>
		public void TriggerEvent(CommandsAndStates command, bool param) {
			eventManager.ActionPerformed(command, param);
		}

		/// <summary>
		/// Notifies the ActionListener that an event has taken place.
		/// </summary>
		/// <param name="command">The event that was send to the listener.</param>
		/// <param name="param">A parameter providing additional information.</param>
		public void TriggerEvent(CommandsAndStates command, int param) {
			eventManager.ActionPerformed(command, param);
		}

		/// <summary>
		/// Runs a command that does not need any parameter. Example: StepBack.
		/// In fact it is a generel handleover of command process.
		/// </summary>
		/// <param name="command">Instruction performed on the 3D-View.</param>
		/// <see cref="PelviNor.Instruction"/>
		public void RunCommand(Instruction command) {
			// The manager runs the command first; the listener is then told about it so its state
			// follows.
			interfaceManager.RunCommand(command);
			
			switch (command) {
				case Instruction.StepForward:
					// Step carries the direction: 1 forward, -1 back.
					TriggerEvent(CommandsAndStates.Step, 1);
					break;
				case Instruction.StepBack:
					TriggerEvent(CommandsAndStates.Step, -1);
					break;
				case Instruction.RealLightning:
					TriggerEvent(CommandsAndStates.Lighting);
					break;
				case Instruction.Centre:
					TriggerEvent(CommandsAndStates.Centre);
					break;
				case Instruction.LightningFaces:
					TriggerEvent(CommandsAndStates.FacetedModel);
					break;
				case Instruction.Zoom:
					TriggerEvent(CommandsAndStates.ZoomAll);
					break;
				case Instruction.CopySequence:
					TriggerEvent(CommandsAndStates.CopyViewsToAllTabs);
					break;
				case Instruction.ToggleGrid:
					TriggerEvent(CommandsAndStates.ToggleGrid);
					break;
				case Instruction.Play:
					TriggerEvent(CommandsAndStates.Play);
					break;
				case Instruction.Rewind:
					TriggerEvent(CommandsAndStates.Rewind);
					break;
				case Instruction.Pause:
					TriggerEvent(CommandsAndStates.Pause);
					break;
				case Instruction.Stop:
					TriggerEvent(CommandsAndStates.Stop);
					break;
				case Instruction.ShowDirection:
					TriggerEvent(CommandsAndStates.ShowDirection);
					break;
				case Instruction.ChangeBackgroundToWhite:
					// Background colour changes go to the manager only and raise no listener
					// event.
					interfaceManager.SetDisplayMode(DevManager.Display.WhiteBackground);
					break;
				case Instruction.ChangeColourToBlack:
					interfaceManager.SetDisplayMode(DevManager.Display.BlackBackground);
					break;
				case Instruction.TopView:
					TriggerEvent(CommandsAndStates.ShowTop);
					break;
				case Instruction.ShowFront:
					TriggerEvent(CommandsAndStates.ShowFront);
					break;
				case Instruction.Perspective:
					TriggerEvent(CommandsAndStates.SetViewProjection, (int)Projection.Perspective);
					break;
				case Instruction.ResetView:
					// Back to the plan seen whole.
					TriggerEvent(CommandsAndStates.ShowTop);
					TriggerEvent(CommandsAndStates.ZoomAll);
					break;
				case Instruction.ViewPaths:
					TriggerEvent(CommandsAndStates.UsingAlternatePathList, true);
					break;
				case Instruction.SplitSection:
					// The point put into a section splits it there.
					TriggerEvent(CommandsAndStates.InsertPoint);
					break;
				case Instruction.ShowDesign:
					// Opens the section surface design panel.
					TriggerEvent(CommandsAndStates.SetDisplaySurface);
					break;
				case Instruction.Rotate3D:
					TriggerEvent(CommandsAndStates.RotateHorizontal);
					break;
				case Instruction.Walk:
					TriggerEvent(CommandsAndStates.Translate);
					break;
				case Instruction.Up:
					// One zoom step in; Down one step out.
					TriggerEvent(CommandsAndStates.DiscreteZoom, 1);
					break;
				case Instruction.Down:
					TriggerEvent(CommandsAndStates.DiscreteZoom, -1);
					break;
			}
		}

		/// <summary>
		/// Delegates the control to execute a MiningTool for the specified interface
		/// functionality.
		/// </summary>
		/// <param name="toolType">Tool category that shall be controlled.</param>
		/// <param name="action">Whether the tool shall be executed/open/close or another action.</param>
		/// <returns>Information about the state for the interface functionality related to the tool.</returns>
		public ManageToolInfo ManageTool(ManageToolInfo.DefinedTools toolType, ManageToolInfo.Action action) {
			ManageToolInfo result = new ManageToolInfo();

			switch (toolType) {
				case ManageToolInfo.DefinedTools.Layers: {
					switch (action) {
						case ManageToolInfo.Action.Open: {
							LayeringTool cmdLayer = (LayeringTool)MiningTool.CommandHandlerFor(
								CommandsAndStates.TOOL_ADMINLAYERS,
								this
							);
							if (cmdLayer != null) {
								// The tool's own form control is switched off only for this call
								// and restored afterwards, so other callers keep its setting.
								bool tempCfgForm = cmdLayer.SelfControlledForm;
								cmdLayer.SelfControlledForm = false;
								cmdLayer.Exec();
								cmdLayer.SelfControlledForm = tempCfgForm;
							}

							// The result depends on whether the layer window exists after
							// execution, not on whether the tool was found.
							if (interfaceManager.LayerGUI == null) {
								result.Result = ManageToolInfo.ToolStatus.NotAvailable;
							} else {
								result.ToolControl = interfaceManager.LayerGUI;
								result.Result = ManageToolInfo.ToolStatus.Ok;
							}
							break;
						}
						case ManageToolInfo.Action.Close: {
							if (interfaceManager.LayerGUI == null) {
								result.Result = ManageToolInfo.ToolStatus.NotAvailable;
							} else {
								// Null sender and arguments are passed since this close does not
								// come from a UI event.
								interfaceManager.LayerGUI.Close(null, null);
								result.Result = ManageToolInfo.ToolStatus.Ok;
							}
							break;
						}
						case ManageToolInfo.Action.Query: {
							if (interfaceManager.LayerGUI == null) {
								result.Result = ManageToolInfo.ToolStatus.Closed;
							} else {
								result.ToolControl = interfaceManager.LayerGUI;
								result.Result = ManageToolInfo.ToolStatus.Yes;
							}
							break;
						}
					}
					break;
				}
				case ManageToolInfo.DefinedTools.DXFDrawingImport: {
					// Import and export tools answer only SupportedFormatInfo; any other action returns
					// an empty result.
					if (action == ManageToolInfo.Action.SupportedFormatInfo) {
						OpenFileTool cmdXmlFileOpen = (OpenFileTool)MiningTool.CommandHandlerFor(
							CommandsAndStates.NewDocument,
							this
						);
						if (cmdXmlFileOpen == null) {
							result.Result = ManageToolInfo.ToolStatus.NotAvailable;
						} else {
							result.ImportFormats = cmdXmlFileOpen.CreateFormats();
							// Null formats mean the tool cannot serve this request, reported as
							// NotAvailable.
							if (result.ImportFormats == null) {
								result.Result = ManageToolInfo.ToolStatus.NotAvailable;
							} else {
								result.Result = ManageToolInfo.ToolStatus.Ok;
							}
						}
					}
					break;
				}
				case ManageToolInfo.DefinedTools.UpdateImport: {
					if (action == ManageToolInfo.Action.SupportedFormatInfo) {
						OpenFileTool cmdXmlFileOpen = (OpenFileTool)MiningTool.CommandHandlerFor(
							CommandsAndStates.ImportComparison,
							this
						);
						if (cmdXmlFileOpen == null) {
							result.Result = ManageToolInfo.ToolStatus.NotAvailable;
						} else {
							result.ImportFormats = cmdXmlFileOpen.CreateFormats();
							if (result.ImportFormats == null) {
								result.Result = ManageToolInfo.ToolStatus.NotAvailable;
							} else {
								result.Result = ManageToolInfo.ToolStatus.Ok;
							}
						}
					}
					break;
				}
				case ManageToolInfo.DefinedTools.ExportDesign: {
					if (action == ManageToolInfo.Action.SupportedFormatInfo) {
						SaveFileTool cmdSaveFile = (SaveFileTool)MiningTool.CommandHandlerFor(
							CommandsAndStates.exportToDxf,
							this
						);
						if (cmdSaveFile == null) {
							result.Result = ManageToolInfo.ToolStatus.NotAvailable;
						} else {
							result.ExportFormats = cmdSaveFile.CreateFormats();
							if (result.ExportFormats == null) {
								result.Result = ManageToolInfo.ToolStatus.NotAvailable;
							} else {
								result.Result = ManageToolInfo.ToolStatus.Ok;
							}
						}
					}
					break;
				}
			}

			return result;
		}
        #endregion
        #endregion
	}
	#endregion
}
