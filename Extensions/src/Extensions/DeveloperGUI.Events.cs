/*
 * Turns scene notifications into this control's public events and handles its toolbar and menu
 * clicks. NotifyModelEvents and NotifySelectionEvents switch first on an event's scope and then on
 * its action type, and raise the matching event only when a handler is attached; any scope and
 * action pair without a case is dropped. ShowProperties and CheckIntersection pass their arguments
 * straight on to the one event each uses. The click handlers do one of three things: hand a
 * command constant to TriggerEvent, flip a display flag and repaint, or open or focus the vehicle
 * position control held by interfaceManager.
 */
using System;using PelviNor;
using System.Collections;
using System.Windows.Forms;

using C1.Win.C1Command;
using C1.Win.C1Ribbon;
using C1.Win.C1Input;
using SyvoLia.Baseclasses;
using log4net;
using Animation;
using SyvoLia.Core;


namespace Extensions
{
	/// <summary>
	/// this is the "default"-GUI:
	/// it can be replaced by another gui: just add your gui class to the stl-file on top and set baseclassname to
	/// non-empty-string.
	/// your class MUST have same class-name, for-loop in plugin-parser searches for this name
	/// !NEW ! - new: and must extend UserControl AND UserInterface (multiple inheritance for interface is possible ;-))
	/// </summary>
	public partial class DeveloperGUI : System.Windows.Forms.UserControl, UserInterface, DualBackgroundControl
	{ 
		/// <summary>
		/// Each of these events is raised behind a null check, so raising one with no handlers
		/// attached does nothing.
		/// </summary>
		public event NotifyDelegate SectionRemoved;
		public event NotifyDelegate SectionModified;
		public event NotifyDelegate SectionSelected;
		public event NotifyDelegate SectionUnselected;
		public event NotifyDelegate ObjectAdded;
		public event NotifyDelegate ObjectRemoved;
		public event NotifyDelegate ObjectModified;
		public event NotifyDelegate ObjectSelected;
		public event NotifyDelegate ObjectUnselected;
		public event NotifyDelegate VehicleSelected;
		public event NotifyDelegate VehicleUnselected;
		public event NotifyDelegate Cleared;
		public event NotifyDelegate SelectionCleared;
		public event DisplayDelegate ShowModelProperties;
		public event SimDataStorage.DirtyDelegate DirtyChanged;
		public event VisibleFilterDelegate SectionVisible;
		public event LayoutImportedFromExternalSourceDelegate LayoutImportedFromExternalSourceEvent;
		public event LogDelegate LogEvent;
		public event ShowIntersectionPropertyDelegate IntersectionChanged;
		public event GetIntersectionPropertyDelegate GetIntersection;
		public event BeforeContextMenuPopupDelegate BeforeContextMenuPopupEvent;
		
        /// <summary>
        /// Routes a model change by scope, then by action. SECTION and OBJECT map ADD, DELETE and
        /// MODIFY to their added, removed and modified events, and MAINGRAPH reacts to CLEAR. For
        /// example, OBJECT with DELETE raises ObjectRemoved, while OBJECT with CLEAR raises
        /// nothing.
        /// </summary>
        public void NotifyModelEvents(SceneEvent action) {
			switch (action.SubjectScope) {
				case SceneEvent.EventSet.SECTION: {
					switch (action.ActionPerformed) {
						case SceneEvent.EventType.ADD: { 
							if(SectionAdded!=null) SectionAdded(action);
							break;
						}
						case SceneEvent.EventType.DELETE: { 
							if(SectionRemoved!=null) SectionRemoved(action);
							break;
						}
						case SceneEvent.EventType.MODIFY: { 
							if(SectionModified!=null) SectionModified(action);
							break;
						}
					}
					break;
				}
				case SceneEvent.EventSet.OBJECT: {
					switch (action.ActionPerformed) {
						case SceneEvent.EventType.ADD: { 
							if(ObjectAdded!=null) ObjectAdded(action);
							break;
						}
						case SceneEvent.EventType.DELETE: { 
							if(ObjectRemoved!=null) ObjectRemoved(action);
							break;
						}
						case SceneEvent.EventType.MODIFY: { 
							if(ObjectModified!=null) ObjectModified(action);
							break;
						}
					}
					break;
				}
				// DIRTY raises ModelContentChanged whatever ActionPerformed holds, since this case
				// has no inner switch.
				case SceneEvent.EventSet.DIRTY: { 
					if(ModelContentChanged!=null) ModelContentChanged(action);
					break;
				}
				case SceneEvent.EventSet.MAINGRAPH: {
					switch (action.ActionPerformed) {
						case SceneEvent.EventType.CLEAR: { 
							if(Cleared!=null) Cleared(action);
							break;
						}
					}
					break;
				}
			}
	    }

		/// <summary>
		/// Selection changes reuse the action types: ADD means selected and DELETE means
		/// unselected. MODIFY has no case here, so a SECTION MODIFY selection event raises nothing.
		/// VEHICLE is routed here but not in NotifyModelEvents.
		/// </summary>
		public void NotifySelectionEvents(SceneEvent action) { 
			switch (action.SubjectScope) {
				case SceneEvent.EventSet.SECTION: {
					switch (action.ActionPerformed) {
						case SceneEvent.EventType.ADD: { 
							if(SectionSelected!=null) SectionSelected(action);
							break;
						}
						case SceneEvent.EventType.DELETE: { 
							if(SectionUnselected!=null) SectionUnselected(action);
							break;
						}
					}
					break;
				}
				case SceneEvent.EventSet.OBJECT: {
					switch (action.ActionPerformed) {
						case SceneEvent.EventType.ADD: { 
							if(ObjectSelected!=null) ObjectSelected(action);
							break;
						}
						case SceneEvent.EventType.DELETE: { 
							if(ObjectUnselected!=null) ObjectUnselected(action);
							break;
						}
					}
					break;
				}
				case SceneEvent.EventSet.VEHICLE: {
					switch (action.ActionPerformed) {
						case SceneEvent.EventType.ADD: { 
							if(VehicleSelected!=null) VehicleSelected(action);
							break;
						}
						case SceneEvent.EventType.DELETE: { 
							if(VehicleUnselected!=null) VehicleUnselected(action);
							break;
						}
					}
					break;
				}
				case SceneEvent.EventSet.MAINGRAPH: {
					switch (action.ActionPerformed) {
						case SceneEvent.EventType.CLEAR: { 
							if(SelectionCleared!=null) SelectionCleared(action);
							break;
						}
					}
					break;
				}
			}
		}

		/// <summary>
		/// Forwards the scope and the selected items to ShowModelProperties, which opens no
		/// property display if nothing is subscribed.
		/// </summary>
		public void ShowProperties(SceneEvent.EventSet scope, ArrayList selection) { 
			if(ShowModelProperties!=null) ShowModelProperties(scope, selection);
		}
		#region  widget events
        #region toolbar

		//the tree contains buttons, not commands so we will have to track . . .
		//find the element:
		private void ToolbarEvent(object sender, ClickEventArgs e) { 
			c1ToolBarTop.CommandLinks.IndexOf(e.CallerLink);
		}

		private void c1CommandZoomAll_Click(object sender, ClickEventArgs e)
		{
			// Zooms only when the clicking link is clZoomAll, so any other link bound to this
			// command is ignored.
			if (e.CallerLink == clZoomAll) {
                TriggerEvent(PelviNor.CommandsAndStates.ZOOM_ALL);
            }
		}

		private void c1CommandScale_Click(object sender, ClickEventArgs e)
		{
			// With no vehicle position control open, PopupVehiclePosition creates one and the
			// returned instance is focused on its scale input. Otherwise the existing control is
			// focused, so a click never opens a second one.
			if (interfaceManager.VehiclePositionGUI == null)
			{
				VehiclePositionControl vpc = PopupVehiclePosition();
				vpc.FocusOnScale();
			}
			else {
				interfaceManager.VehiclePositionGUI.FocusOnScale();
			}
		}

		private void c1CommandObjectRotate_Click(object sender, ClickEventArgs e)
		{
		}

		private void c1CommandObjectZero_Click(object sender, ClickEventArgs e)
		{
			// Same pattern as the scale command, but focusing the displacement input.
			if (interfaceManager.VehiclePositionGUI == null)
			{
				VehiclePositionControl vpc = PopupVehiclePosition();
				vpc.FocusOnDisplacement();
			}
			else {
				interfaceManager.VehiclePositionGUI.FocusOnDisplacement();
			}
		}
		private void c1IntersectionProperties_Click(object sender, ClickEventArgs e)
		{
			// Hands currentIntersection to the subscriber; with no subscriber the click has no
			// effect.
			if(IntersectionChanged!=null) { 
				IntersectionChanged(currentIntersection);
			}
		}

		/// <summary>
		/// Asks the GetIntersection subscriber about the vertex. It returns false when there is no
		/// subscriber, so callers cannot tell "no handler" apart from a negative answer.
		/// </summary>
		public bool CheckIntersection(Guid vertexID) {
			if(GetIntersection != null) {
				return GetIntersection(vertexID);
			}
			return false;
		}

		private void c1ShowHideImage_Click(object sender, ClickEventArgs e)
		{
			SceneGraph selection = ModelContent.GetSelection();
			//just make ALL additional Images invisible:
			ArrayList imgs = selection.GetImages();
			// Every entry from GetImages is cast to MovingObject; an entry of any other type
			// throws InvalidCastException. Both VisibleByUser and Visible are set to false.
			for(int i = 0;i < imgs.Count; i++) {
				((MovingObject)imgs[i]).VisibleByUser = false;
				((MovingObject)imgs[i]).Visible = false;
			}
			selection.Clear(); //necessary, to let events propagate !
			// Repaints after the selection is cleared so the hidden images leave the view.
			RepaintAll();
		}

		private void c1MoveImage_Click(object sender, ClickEventArgs e)
		{
		}

        #endregion toolbar
        #region menu

		private void c1CommandInsertPoint_Click(object sender, ClickEventArgs e)
		{
			// The insert point command is carried out as SPLIT_INTERSECTIONS.
			TriggerEvent(CommandsAndStates.SPLIT_INTERSECTIONS);
		}

		private void c1CommandPasteSection_Click(object sender, ClickEventArgs e)
		{
			// Section paste and copy below are both delegated to TriggerEvent with their command
			// constants.
			TriggerEvent(PelviNor.CommandsAndStates.PASTE_SECTION);
		}

		private void c1CommandCopySection_Click(object sender, ClickEventArgs e)
		{
			TriggerEvent(PelviNor.CommandsAndStates.COPY_SECTION);
		}

		private void c1CommandShowHideIntersections_Click(object sender, ClickEventArgs e)
		{
			//toggle the flag
			ViewPanel.ShowIntersections = !ViewPanel.ShowIntersections;
			// RepaintAll follows the toggle so the view matches the new ShowIntersections value.
			RepaintAll();
		}

		private void cShowHideObjects_Click(object sender, ClickEventArgs e)
		{
			// The link's Checked state is taken as the wanted visibility, and a repaint happens
			// only when ShowHideObjects returns true.
			bool visible = clShowHideObjects.Command.Checked;
			if (interfaceManager.ShowHideObjects(visible)) { 
				RepaintAll();
			}
		}

		private void c1CommandShowHideImages_Click(object sender, ClickEventArgs e)
		{
			// The new value is the negation of the command's Checked state as read at click time.
			VisibleStaticStructures = !c1CommandShowHideImages.Checked;
		}

		private void c1CommandShowSectionInterior_Click(object sender, ClickEventArgs e)
		{
			// Uses the same negation of Checked as the images toggle above, here for section
			// interiors.
			ShowSectionInterior = !c1CommandShowSectionInterior.Checked;
		}

		#endregion menu
		#endregion widget events
	}
}
