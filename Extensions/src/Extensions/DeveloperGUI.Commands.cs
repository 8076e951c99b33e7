/*
 * Keeps the developer control's toolbar commands, ribbon buttons and object list in step with the
 * current modelling state, and exposes the control's configuration as properties. ShowCommand
 * turns a CommandsAndStates value into one of several marking styles. Mark keeps a single
 * exclusive checked item in currentState. MarkSubscreen parks that mark in previousState through
 * PopMark while a sub-command runs and locks the other editing commands, then restores it through
 * PushMark when called with null. ShowCommands recomputes enablement from the scene graph and its
 * selection. The properties forward to interfaceManager, ModelView and eventManager, and several
 * Enable* setters both change visibility and tell eventManager.
 */
using System;
using System.Windows.Forms;

using System.Drawing;

using SyvoLia.Core;
using SyvoLia.Core.Settings;
using SyvoLia.Baseclasses;
using PelviNor;

using C1.Win.C1Command;
using C1.Win.C1Ribbon;

namespace Extensions
{
	public partial class DeveloperGUI : UserControl, UserInterface, DualBackgroundControl
	{
      ///////////////////////////////////////////////////////////////////////
      //
      // Modeling support methods
      //
		public void ShowCommand(CommandsAndStates command) 
		{
			// Each case picks a marking style: Mark for exclusive tool modes, MarkSnap for the two
			// snap toggles, MarkSubscreen for sub-commands that lock other editing commands (null
			// ends one), and MarkSelectionLevel for selection levels. Values with no case are
			// ignored.
			switch (command) 
			{
                case CommandsAndStates.Point:
                    Mark(c1CommandDrawLine);
                    break; 
                case CommandsAndStates.Pan:
                    Mark(c1CommandPan);
                    break; 
                case CommandsAndStates.Rotate3D:
                    Mark(c1CommandRotate3D);
                    break;
                case CommandsAndStates.Rotate2D:
                    Mark(c1CommandRotate2D);
                    break; 
                case CommandsAndStates.ZoomStep:
                    Mark(c1CommandZoomStep);
                    break; 
                case CommandsAndStates.ZoomFloat:
                    Mark(c1CommandZoomFloat);
                    break; 
                case CommandsAndStates.ZoomWindow:
                    Mark(c1CommandZoomWindow);
                    break;   
  				case CommandsAndStates.SnapToGrid:
                    MarkSnap(c1CommandSnap);
					break;
                case CommandsAndStates.SnapToSectionGrid:
                    MarkSnap(c1CommandSnapSection);
					break;
				case CommandsAndStates.Section:
                    MarkSubscreen(c1CommandNewSection);
					break;
				case CommandsAndStates.AppendSection:
                    MarkSubscreen(c1CommandAppendSection);
					break;
				case CommandsAndStates.CurrentCommand:
                    Mark(null);
					break;
                case CommandsAndStates.Cycle:
					MarkSubscreen(null);
					break;
				case CommandsAndStates.DrawPolyLine:
                    MarkSubscreen(c1CommandDrawPolyLine);
					break;      
                case CommandsAndStates.Annotation:
                     // The enabled state is read before MarkSubscreen(null), because that call
                     // enables every editing command. The four commands are then set back to the
                     // saved value; for example, if NewSection was disabled, all four stay
                     // disabled afterwards.
                     bool enabled = c1CommandNewSection.Enabled;
					MarkSubscreen(null);
                    c1CommandMoveObject.Enabled = enabled;
                    c1CommandNewSection.Enabled = enabled;
                    c1CommandAppendSection.Enabled = enabled;
                    c1CommandInsertPoint.Enabled = enabled;
					break;
                case CommandsAndStates.Move:
                    Mark(c1CommandMoveObject);
					break;
                case CommandsAndStates.Attach:
                    MarkSubscreen(c1CommandAttach);
					break;
                case CommandsAndStates.ShowDirection:
                    ShowDirection(((ModelView.ViewFeatureSet[3]).IsVisible()));
					break;
                case CommandsAndStates.Background:
                    ShowBackground(ViewPanel.BackgroundInt == 1);
					break;
                case CommandsAndStates.Axis:
                    // The menu command and the ribbon button are both driven from the same view
                    // feature, so the two controls show the same state.
                    c1CommandAxis.Checked = (ModelView.ViewFeatureSet[0].IsVisible());
                    ribbonButtonAxis.Pressed = (ModelView.ViewFeatureSet[0].IsVisible());
                    break;
                case CommandsAndStates.SelectionLevelPart:
                    // The selection menu becomes the exclusive tool first, and then the chosen
                    // level is checked inside it; each of these four cases only differs in which
                    // level command is passed.
                    Mark(c1CommandSelectionMenu);
                    MarkSelectionLevel(c1CommandSelectPartial);
                    break;
                case CommandsAndStates.SelectionLevelKeyPoint:
                    Mark(c1CommandSelectionMenu);
                    MarkSelectionLevel(c1CommandSelectKeyPoints);
                    break;
                case CommandsAndStates.SelectionLevelFull:
                    Mark(c1CommandSelectionMenu);
                    MarkSelectionLevel(c1CommandSelectFull);
                    break;
                case CommandsAndStates.SelectionLevelSetCenterOfRotation:
                    Mark(c1CommandSelectionMenu);
                    MarkSelectionLevel(c1CommandSelectIntersection);
                    break;
                case CommandsAndStates.InsertPoint:
                    MarkSubscreen(c1CommandInsertPoint);
                    break;
                case CommandsAndStates.RotateCenter:
                    Mark(c1CommandMoveObject);
					break;
                case CommandsAndStates.DualRotateObject:
                    MarkSubscreen(c1CommandSetStartpoint);
                    break;
                case CommandsAndStates.RotateObject:
                    Mark(c1CommandRotateObject);
					break;
                case CommandsAndStates.SetCenterOfRotation:
                    Mark(c1CommandSetRotCenter);
					break;
                case CommandsAndStates.DoneSettingCenterOfRotation:
                    MarkSubscreen(null);
					break;
                case CommandsAndStates.NewObject:
                    MarkSubscreen(c1CommandNewObject);
                 	break;
                case CommandsAndStates.NewCylinder:
                    MarkSubscreen(null);
					break;
                case CommandsAndStates.NewCube:
                    MarkSubscreen(null);
					break;
                case CommandsAndStates.CancelInsertStation:
                case CommandsAndStates.DoneInsertingPoints:
                    MarkSubscreen(null);
					break;
                case CommandsAndStates.SelectAreaSensitivity:
                    // Flips the region selection check and swaps the image index between 0 and 1,
                    // so the icon follows the checked state.
                    if(c1CommandSelectionRegion.Checked)
                    {
                       c1CommandSelectionRegion.Checked = false;
                       c1CommandSelectionRegion.ImageIndex = 0;
                    }
                    else
                    {
                        c1CommandSelectionRegion.Checked = true;
                        c1CommandSelectionRegion.ImageIndex = 1;
                    }
					break;
            }
        }

        /// <summary>
        /// Section commands depend on what the whole drawing contains, while object commands depend
        /// only on what is selected.
        /// </summary>
        public void ShowCommands(SceneGraph drawing) 
        {
            ShowSectionCommands(drawing);
            ShowSelectionCommands(drawing.GetSelection());
        }

        public void ShowSectionCommands(SceneGraph drawing) 
        {
            // Editing section geometry needs at least one section in the drawing; moving objects
            // also needs only surroundings or block models.
            bool hasInstallations = drawing.ContainsInstallations;
            bool hasSections = drawing.ContainsSections;
            bool hasSurrounds = drawing.ContainsSurroundings;
            bool hasModelBlocks = drawing.ContainsBlockModels;
            //
            c1CommandNewSection.Enabled = hasSections;
            c1CommandAppendSection.Enabled = hasSections;
            c1CommandInsertPoint.Enabled = hasSections ;
            c1CommandMoveObject.Enabled = hasSections || hasSurrounds || hasModelBlocks;
            c1CommandAttach.Enabled = hasSections;
        }
        
        public void ShowSelectionCommands(SceneGraph selection) 
        {
            bool hasInstallations = selection.ContainsInstallations;
            bool hasSections = selection.ContainsSections;
            bool hasSurrounds = selection.ContainsSurroundings;
            bool hasModelBlocks = selection.ContainsBlockModels;
            bool hasVehicles = selection.ContainsVehicles;
            //
            if(hasInstallations) 
            {
                c1CommandShowProperties.Enabled = true;
                c1CommandRemove.Enabled = true;
                c1CommandMerge.Enabled = false;
                ribbonButtonMergeSections.Enabled = false;
                c1CommandRotateObject.Enabled = (selection.ObjectCount == 1);
                c1ToolBarObject.Enabled = false;
            }
            else if(hasSections) 
            {
                c1CommandShowProperties.Enabled = true;
                c1CommandRemove.Enabled = true;
                // Merging needs at least two sections, so a selection with one section leaves
                // Merge and the ribbon merge button disabled.
                c1CommandMerge.Enabled = selection.SectionCount > 1;
                ribbonButtonMergeSections.Enabled = selection.SectionCount > 1;
                c1CommandRotateObject.Enabled = false;
                c1ToolBarObject.Enabled = false;
            }
            else if (hasSurrounds || hasModelBlocks) 
            {
                c1CommandShowProperties.Enabled = true;
                c1CommandRemove.Enabled = true;
                c1CommandMerge.Enabled = false;
                ribbonButtonMergeSections.Enabled = false;
                // Rotation is allowed only when exactly one image or block model is selected: one
                // image and no block models gives 1 and enables it, one of each gives 2 and
                // disables it.
                c1CommandRotateObject.Enabled = 1 == selection.GetImages().Count + selection.BlockModelCount;
                c1ToolBarObject.Enabled = false;
            }
            else if (hasVehicles) 
            {
                
				c1CommandShowProperties.Enabled = false;
				c1CommandRemove.Enabled = false;
				c1CommandMerge.Enabled = false;
                ribbonButtonMergeSections.Enabled = false;
				c1CommandRotateObject.Enabled = (1 == selection.GetVehicles().Count);
                // Only a vehicle selection enables the object toolbar; every other branch disables
                // it.
                c1ToolBarObject.Enabled = true;
            }
            else 
            {
                c1CommandShowProperties.Enabled = false;
                c1CommandRemove.Enabled = false;
                c1CommandMerge.Enabled = false;
                ribbonButtonMergeSections.Enabled = false;
                c1CommandRotateObject.Enabled = false;
                c1ToolBarObject.Enabled = false;
            }
        }

        public void EnableCommand(CommandsAndStates command, bool enable) 
		{
            // Only the listed command states have a control to enable; other values are ignored.
            // SelectionLevelFull switches the whole selection menu, not a single level.
            switch (command) 
			{
                case CommandsAndStates.Rotate3D:
                    c1CommandRotate3D.Enabled = enable;
                    break;
                case CommandsAndStates.Point:
                    c1CommandDrawLine.Enabled = enable;
					break;
                case CommandsAndStates.DrawPolyLine:
                    c1CommandDrawPolyLine.Enabled = enable;
					break;
                case CommandsAndStates.EndCommand:
                    c1CommandClear.Enabled = enable;
					break;
                case CommandsAndStates.SelectionLevelFull:
                    c1CommandSelectionMenu.Enabled = enable;
					break;
            }
        }

        public void SetCommandVisible(CommandsAndStates command, bool visible) 
        {
            switch (command) 
			{
                case CommandsAndStates.Rotate3D:
                    c1CommandRotate3D.Visible = visible;
                    // Changing the visibility of Rotate3D changes the bottom toolbar's width, so
                    // it is re-aligned to the right edge of its dock; for example, a dock 800 wide
                    // and a toolbar 200 wide gives Left = 600.
                    c1ToolBarBottom.Left = c1CommandDockBottom.Width - c1ToolBarBottom.Width;
                    break;
                case CommandsAndStates.DrawPolyLine:
                    c1CommandDrawPolyLine.Visible = visible;
                    break;
                case CommandsAndStates.Delete:
                    c1CommandRemove.Visible = visible;
                    c1CommandValidateSection.Visible = visible;
                    break;
                case CommandsAndStates.Browser:
                    c1CommandShowProperties.Visible = visible;
                    // The delimiter before Remove is shown only when Properties is hidden and the
                    // Properties link had a delimiter, so the separator moves to Remove instead of
                    // being lost.
                    c1CommandLinkToolbarRemove.Delimiter = !visible && c1CommandLinkToolbarProperty.Delimiter;
                    break;
                case CommandsAndStates.Section:
                    c1CommandNewSection.Visible = visible;
                    c1CommandAppendSection.Visible = visible;
                    break;
                case CommandsAndStates.ShowDirection:
                    c1CommandDirection.Visible = visible;
                    ribbonButtonShowDirection.Visible = visible;
                    break;
                 case CommandsAndStates.Move:
                    c1CommandMoveObject.Visible = visible;
                    break;
                case CommandsAndStates.Detach:
                    c1CommandLink3DMenu3DProperties.Command.Visible = visible;
                    break;
                case CommandsAndStates.Attach:
                    c1CommandAttach.Visible = visible;
                    c1CommandAttachSelected.Visible = visible;
                    c1CommandDetachSelected.Visible = visible;
                    break;
                case CommandsAndStates.CreateObject:
                    c1CommandNewObject.Visible = visible;
                    break;
            }
        }

        public void ShowControl(Control control, bool enable) 
        {
            // List views are left unchanged, so callers can pass any control without disabling the
            // object list.
            if (!(control is ListView)) 
                control.Enabled = enable;
        }

        /// <summary>
        /// Sets the check state of the given user control.
        /// </summary>
        /// <param name="userControl">The user control which may be a C1Command or a ListViewItem</param>
        public void Mark(object userControl) 
        {
			// unmark the previous command
            if (currentState != null) 
			{
				// A command is unmarked by clearing its check; a list item is deselected and its
				// background is reset to the list's colour.
				if (currentState is C1Command)
					((C1Command)currentState).Checked = false;
				if (currentState is ListViewItem) 
				{
					((ListViewItem)currentState).Selected = false;
                    ((ListViewItem)currentState).BackColor = listViewObjects.BackColor;
                }
			}

			// mark the new selection
            currentState = userControl;
            // A null argument only clears the old mark, leaving nothing marked. A list item is
            // marked by its highlight background, not by selecting it.
            if (currentState != null) 
			{
                if (currentState is C1Command)
					((C1Command)currentState).Checked = true;
				if (currentState is ListViewItem) 
                    ((ListViewItem)currentState).BackColor = System.Drawing.SystemColors.Highlight;
            }
        }

        public void MarkSnap(C1Command userControl) 
        {
			// Snap and section snap exclude each other: pressing one toggles it and always clears
			// the other. If Snap is on and SnapSection is pressed, SnapSection turns on and Snap
			// turns off; pressing an active one turns both off.
			userControl.Checked = !userControl.Checked;
            if (userControl == c1CommandSnap) 
			{
                c1CommandSnapSection.Checked = false;
            }
            else if (userControl == c1CommandSnapSection) 
			{
                c1CommandSnap.Checked = false;
            }
        }

		/// <summary>
		/// Marks only those controls except the given usercontrol (if not null).
		/// The state of the previous command is put on the stack
		/// </summary>
		/// <param name="userControl">The user control which must be left enabled</param>
		public void MarkSubscreen(C1Command userControl) 
		{
			// Null ends a sub-command: the saved mark is restored, every sub-command check is
			// cleared and the locked commands and object list are enabled again.
			if (userControl == null) 
			{
                // Restores the mark saved when the sub-command started, and for a list item,
                // re-reports its selection.
                PushMark();
                // All sub commands must be reset
                c1CommandDrawPolyLine.Checked = false;
                c1CommandNewObject.Checked = false;
                c1CommandNewSection.Checked = false;
                c1CommandAppendSection.Checked = false;
                c1CommandAttach.Checked = false;
                c1CommandSetStartpoint.Checked = false;
                c1CommandInsertPoint.Checked = false;

                // Enable all commands
                c1CommandSelect.Enabled = true;
                c1CommandSelectionMenu.Enabled = true;
                c1CommandMoveObject.Enabled = true;
                c1CommandDrawPolyLine.Enabled = true;
                c1CommandNewObject.Enabled = true;
                c1CommandNewSection.Enabled = true;
                c1CommandAppendSection.Enabled = true;
                c1CommandInsertPoint.Enabled = true;
				listViewObjects.Enabled = true;
                c1CommandAttach.Enabled = true;
			}
            else 
			{
                // The mark is saved only on the first activation. A repeated call with an already
                // checked command would otherwise save the already cleared mark over the saved one
                // and lose it.
                if (!userControl.Checked)
                {
                    PopMark();
                    userControl.Checked = true;
                }

                // Disable all commands except userControl
                c1CommandSelect.Enabled = false;
                c1CommandSelectionMenu.Enabled = false;
                c1CommandMoveObject.Enabled = false;
                c1CommandDrawPolyLine.Enabled = false;
                c1CommandNewObject.Enabled = false;
                c1CommandNewSection.Enabled = false;
                c1CommandAppendSection.Enabled = false;
                c1CommandInsertPoint.Enabled = false;
                listViewObjects.Enabled = false;
                c1CommandAttach.Enabled = false;
            }
		}
      
        public void MarkSelectionLevel(C1Command userControl) 
        {
            // Re-selecting the current level does nothing, which keeps the tooltips and the other
            // checks as they are.
            if (userControl.Checked) 
			{
                return;
            }

            // deselect all others
            c1CommandSelectFull.Checked = false;
            c1CommandSelectPartial.Checked = false;
            c1CommandSelectKeyPoints.Checked = false;
            c1CommandSelectIntersection.Checked = false;

            userControl.Checked = true;
            c1CommandSelect.ToolTipText = userControl.ToolTipText;
            c1CommandSelectionMenu.ToolTipText = userControl.ToolTipText;
        }

        /// <summary>
        /// Saves the current mark in previousState and clears it; PushMark puts it back.
        /// </summary>
        public void PopMark() 
        {
            previousState = currentState;
            Mark(null);
        }

        public void PushMark() 
        {
            // Marks the saved state again; if it is a list item, its index is sent as a
            // SelectObject action so the object selection matches the highlighted row.
            Mark(previousState);
            if (previousState is ListViewItem) 
			{
                int j = ((ListViewItem)previousState).Index;
                    eventManager.ActionPerformed(
                        CommandsAndStates.SelectObject, j);
            }	
        }

        /// <summary>
        /// Shows a status message through the registered status handlers.
        /// </summary>
        /// <param name="msg">The message to show</param>
        public static void ShowMessage(string msg) 
        {
            // Without subscribers the message is dropped; every subscribed handler receives it.
            if (ShowStatusMessage != null) { ShowStatusMessage(msg); }
        }

      ///////////////////////////////////////////////////////////////////////
      //
      // Interface support methods
      //

        /// <summary>
        /// Returns te image for the given location type
        /// </summary>
        /// <param name="type">The location type</param>
        /// <returns>The location type image</returns>
        public System.Drawing.Bitmap GetImageForLocationType(LocationEnum type) 
        {
            // Delegates to the shared ObjectTypeImages lookup.
            return ObjectTypeImages.GetImageForLocation(type);
        }

		/// <summary>
		/// Shows the current position of the vehicle
		/// </summary>
		private VehiclePositionControl PopupVehiclePosition()
		{
			VehiclePositionControl pc = new VehiclePositionControl();
			// Uses the first vehicle of the current selection, so a vehicle must be selected
			// before this is called.
			pc.Init(ModelContent.GetSelection().GetVehicleAt(0), interfaceManager);
			Form position = CreateSubForm(pc, "Vehicle position", false, false);
			// The control's Closed handler is attached to the hosting form, so the control is told
			// when its window closes.
			position.Closed += new System.EventHandler(pc.Closed);
			return pc;
		}

        /// <summary>
        /// Reads settings which can be determined by file
        /// </summary>
        private void ReadSettingsRepository() 
        {
            // Each setting is applied only when the repository returns a value; missing keys leave
            // the current value.
            object texApply = SettingsRepository.Read(SettingsKeyNames.GraphicSettings,
                "TextureApplied", null);
            if (texApply != null) 
            {
                DrawUsingTexture = Convert.ToBoolean(texApply);
            }
            
            object texFile = SettingsRepository.Read(SettingsKeyNames.GraphicSettings, "TextureFile", null);
            if (texFile != null) 
            {
                // Setting LoadRequired marks the texture for reloading from the new file.
                NeHeTexture.TexFile = Convert.ToString(texFile);
                NeHeTexture.LoadRequired = true;
            }
        }
        
        private void TestCreateLayout(int type)
        {
            // Passes the layout type on to TriggerEvent as a Layout command.
            TriggerEvent(CommandsAndStates.Layout, type);
        }
        
      ///////////////////////////////////////////////////////////////////////
      //
      // Properties
      //
        public GraphicsLibrary EngineType3D 
        {
            // Reads and writes the view panel's libType directly.
            get { return ViewPanel.libType; }        
            set { ViewPanel.libType = value; }
        }

        public float Translucence 
		{
			get { return ModelView.Translucence; }
			set { ModelView.Translucence = value; }
		}

		public Color FrameBackColor
		{
			get 
			{
                // Color.Empty means no frame colour has been set, so the control's own background
                // is used.
                if (frameBackground.Equals(System.Drawing.Color.Empty))
					return BackColor;
				else
					return frameBackground;
			}
			set 
			{
				frameBackground = value;
			}
		}

		/// <summary>
		/// Specify the background colour of the interface controls
		/// </summary>
		public override Color BackColor 
		{
			get { return base.BackColor; }
			set 
			{
				// The panel follows the control's colour only while the two still match. For
				// example, with both at Control, setting White makes both White; a panel already
				// set to Blue stays Blue. The comparison must run before base.BackColor changes.
				if(PanelBackColor == base.BackColor)
					PanelBackColor = value;
				base.BackColor = value;
				c1ToolBarTop.BackColor = value;
				c1ToolBarBottom.BackColor = value;
			}
		}

        public Color PanelBackColor 
        {
            get { return extendedPanelObjects.BackColor; }          
            set 
			{
				// The object list gets the same colour, so it blends into the panel.
				extendedPanelObjects.BackColor = value;
				listViewObjects.BackColor = value;
			}
		}

		public ExtendedPanel.CornerStyle PanelCornerStyle
		{
			get { return extendedPanelObjects.CornerStyle; }
			set { extendedPanelObjects.CornerStyle = value;	}
		}

        public bool EnableDelete 
        {
            get { return c1CommandRemove.Visible; }
            set 
            {
                // Changes the visibility of Remove and ValidateSection, then tells the event
                // manager whether deletion is enabled.
                SetCommandVisible(CommandsAndStates.Delete, value);
                eventManager.Enable(CommandsAndStates.Delete, value);
            }
        }

        public bool EnableDrawing 
        {
            get { return (c1CommandDrawPolyLine.Visible); }
            set 
            {
                SetCommandVisible(CommandsAndStates.DrawPolyLine, value);
                eventManager.Enable(CommandsAndStates.DrawPolyLine, value);
            }
        }

        public bool EnableImport 
        {
            // The getter reads the file menu's enabled state, while the setter also shows or hides
            // the attach commands.
            get { return c1CommandLinkFileMenu.Command.Enabled; }   
            set { 
                c1CommandLinkFileMenu.Command.Enabled = value;
                SetCommandVisible(CommandsAndStates.Attach, value);
            }
        }

        public bool EnableObjects 
        {
            // Hides and disables the object area together, so it takes no input while hidden.
            get { return GetObjectArea().Visible; }
            set 
            {
                this.GetObjectArea().Visible = value;
                this.GetObjectArea().Enabled = value;

                SetCommandVisible(CommandsAndStates.Move, value);
                SetCommandVisible(CommandsAndStates.RotateObject, value);
                SetCommandVisible(CommandsAndStates.CreateObject, value);
			
                // The first toolbar slot holds either the selection menu or the plain select
                // button. The Contains checks stop a repeated set from inserting a duplicate link.
                if(value && !c1ToolBarTop.CommandLinks.Contains(c1CommandLinkSelectionMenuTop))
                {
                    c1ToolBarTop.CommandLinks.Remove(c1CommandLinkToolbarSelectTop);
                    c1ToolBarTop.CommandLinks.Insert(0,c1CommandLinkSelectionMenuTop);                    
                }
                else if (!value && !c1ToolBarTop.CommandLinks.Contains(c1CommandLinkToolbarSelectTop))
                {
                    c1ToolBarTop.CommandLinks.Remove(c1CommandLinkSelectionMenuTop);
                    c1ToolBarTop.CommandLinks.Insert(0,c1CommandLinkToolbarSelectTop);                    
                }
                
                // Switches back to full selection after the toolbar changes.
                TriggerEvent(CommandsAndStates.SelectionLevelFull);
            }
        }

        public bool EnableProperty 
        {
            get { return c1CommandShowProperties.Visible; }
            set 
            {
                SetCommandVisible(CommandsAndStates.Browser, value);
                eventManager.Enable(CommandsAndStates.Browser, value);
            }
        }

        public bool EnableRoundedCorners 
        {
            // Angled corners count as rounded; setting false gives Square.
            get { return extendedPanelObjects.CornerStyle == ExtendedPanel.CornerStyle.Angled; }
            set { 
					if (value)
						extendedPanelObjects.CornerStyle = ExtendedPanel.CornerStyle.Angled;
					else
						extendedPanelObjects.CornerStyle = ExtendedPanel.CornerStyle.Square;
                }
        }

        public bool EnableSectioning 
        {
            get { return c1CommandNewSection.Visible; }
            set { SetCommandVisible(CommandsAndStates.Section, value); }
        }

        public bool EnableDevelopment 
        {
            get { return enableDevelopment; }
            set 
            {
                // Also shows or hides the direction commands, both the menu command and the ribbon
                // button, through SetCommandVisible.
                enableDevelopment = value;
                c1CommandOneWay.Visible = value;
                c1CommandTwoWay.Visible = value;
                c1CommandChangeDirection.Visible = value;
                c1CommandSetStartpoint.Visible = value;
                SetCommandVisible(CommandsAndStates.ShowDirection, value);
            }
        }

        public bool EnableAttach 
        {
            get { return c1CommandAttach.Visible; }
            set { SetCommandVisible(CommandsAndStates.Attach, value); }
        }

        public bool AllowEdit 
        {
            // True only when all seven features are enabled.
            get { return EnableDevelopment && EnableSectioning && 
                    EnableProperty && EnableObjects && EnableImport && 
                    EnableDrawing && EnableDelete; }
            // In a chained assignment each setter receives value; the setters run from
            // EnableDelete back to EnableDevelopment.
            set { EnableDevelopment = EnableSectioning = EnableProperty = 
                      EnableObjects = EnableImport = EnableDrawing = 
                      EnableDelete = value; }
        }

        /// <summary>
		/// Visibility setting for the static structures
		/// </summary>
        public bool VisibleStaticStructures 
        {
            get { return c1CommandShowHideImages.Checked; }   
            set 
            {
                // The event manager is told before the check mark is updated.
                eventManager.ActionPerformed(CommandsAndStates.ShowImages, value);      
                c1CommandShowHideImages.Checked = value;
            }
        }

        public bool ShowSectionInterior 
        {
            get { return c1CommandShowSectionInterior.Checked; }   
            set 
            {
				// The view is updated directly, and the event manager and the check mark are then
				// brought in line.
				ModelView.ShowSectionInterior = value;
                eventManager.ActionPerformed(
                    CommandsAndStates.ShowSectionIntarrior, value);
                c1CommandShowSectionInterior.Checked = value;
            }
        }

        public bool ShowLocationProgressBar 
        {
            get { return c1CommandShowLocationProgressBar.Checked; }  
            set 
            {
                // Switches the view's Location feature and repaints, so the change shows at once.
                ModelView.ViewFeature(ViewFeatures.Location).Visible = value;
                c1CommandShowLocationProgressBar.Checked = value;                
                RepaintAll();
            }
        }

        public SimOperator Animator 
        {
            get { return interfaceManager.GetAnimation(); }
        }
 
        public ViewCollection ModelView
		{
			get{ return interfaceManager.ViewArea; }
		}

		public ModelViewProperties ModelViewSettings 
		{
			set
			{
                // Texture settings apply only when textured surfaces are enabled; the texture is
                // marked for reloading only when a new, non-null path differs from the current
                // file.
                if(AdvancedFeatures.EnableTexturedSurfaces)
				{
					// grab the new value from the model view
					DrawUsingTexture = value.DrawUsingTexture;
					if(value.TextureFilePath != null && value.TextureFilePath != NeHeTexture.TexFile)
					{
						NeHeTexture.TexFile = value.TextureFilePath;
						NeHeTexture.LoadRequired = true;
					}
				}
				
				// grab the hardware support and pass to the engines
                if(value.UsingHardwareAcceleration)
                    ModelView.GetViews()[0].GLDrawingMethods.Optimized = DrawingPrimitives.Optimization.DisplayListsAdvanced;
                else
                    ModelView.GetViews()[0].GLDrawingMethods.Optimized = DrawingPrimitives.Optimization.Off;

                SetViewDisplayPattern(value.ViewDisplayPattern);

				// grab the view settings from the model view
				TriggerEvent(CommandsAndStates.ShowDirection, value.VisibleDirection);
				// The section display enums are passed to TriggerEvent as ints.
				TriggerEvent(CommandsAndStates.ResultOOS, (int)value.DesignerDefaultSection); 
				TriggerEvent(CommandsAndStates.ResultOOSdeveloped, (int)value.DesignerDevelopedSection); 
				TriggerEvent(CommandsAndStates.UndevelopedOOS, (int)value.AnimationUndevelopedSection); 
				TriggerEvent(CommandsAndStates.DevelopedOOS, (int)value.AnimationDevelopedSection);
			}
		}

        public C1.Win.C1Command.C1ToolBar ToolbarItemPositioning
        {
            get { return c1ToolBarItemPositioning; }
        }
        
        public bool DrawUsingSectionColour 
        {
			get { return ModelView.DrawUsingSectionColour; }        
            set { ModelView.DrawUsingSectionColour = value; } 
        }

		public bool ShowSegmentStates
		{
			get 
			{
				return ModelView.ShowSegmentStates;
			}
			set 
			{
				// VisualChange is set only on a real change, so setting the same value again does
				// not mark the scene as changed.
				if(value != ModelView.ShowSegmentStates)
				{
					ModelView.ShowSegmentStates = value;
					ModelContent.VisualChange = true;
				}
			}
        }

        public bool DrawUsingTexture 
		{
			get { return ModelView.DrawUsingTexture; }
			set { ModelView.DrawUsingTexture = value; }
		}
        
        public SceneGraph ModelContent 
        {
            get { return interfaceManager.GetScene(); }
            set { interfaceManager.SetGraph(value); }
        }
       
        public bool Dirty 
        {
            // Dirty reads and sets the scene's content-changed flag, so it follows whatever scene
            // interfaceManager currently returns.
            get { return ModelContent.ContentChanged(); }
            set { ModelContent.ContentChanged(value); }
        }

        public string RegistryRoot 
        {
            get { return interfaceManager.RegistryRoot; }
            set { interfaceManager.RegistryRoot = value; }
        }

        public static bool CanShowStatusMessage
        {
            // True when at least one handler is subscribed to ShowStatusMessage.
            get { return ShowStatusMessage != null; }
        }

        public static event StatusDelegate ShowStatusMessage;

        public event NotifyDelegate ModelContentChanged;

        public event NotifyDelegate SectionAdded;
	}
}
