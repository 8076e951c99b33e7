/*
 * Event handlers for this control's menu commands, ribbon buttons and object list. Most of them
 * turn a click into a CommandsAndStates code and send it on through TriggerEvent or
 * eventManager.ActionPerformed, sometimes with a boolean or integer argument. Toggle handlers read
 * the sender's state when they run. Several C1Command handlers pass the inverse of Checked, while
 * ribbon toggle handlers pass Pressed unchanged. The visibility handlers change Section flags
 * directly, combining the user's choice with the optional SectionVisible filter, before they send
 * their command. A nested profile class raises commands when its values are set, and the enums and
 * delegates at the end give the shapes used by the control's events and callbacks.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using PelviNor;
using Section = SyvoLia.Baseclasses.Section;
using C1.Win.C1Command;
using C1.Win.C1Ribbon;
using SyvoLia.Baseclasses;
using System.Diagnostics;
using System.Collections.Generic;
using log4net;

namespace Extensions
{
    public partial class DeveloperGUI : UserControl, UserInterface, DualBackgroundControl
    {
        /// <summary>
        /// Static, so its value is shared by every instance of the control rather than held per
        /// control.
        /// </summary>
        public static bool ShowIntersectionMode = false;
        /// <summary>
        /// A single log4net logger keyed by the DeveloperGUI type and shared by all instances.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(DeveloperGUI));

        /// <summary>
        /// Sets ShowLocationProgressBar to the opposite of the command's current Checked value.
        /// </summary>
        private void c1CommandShowLocationProgressBar_Click(object sender, ClickEventArgs e)
        {
            ShowLocationProgressBar = !c1CommandShowLocationProgressBar.Checked;            
        }


        /// <summary>
        /// Each of the seven view handlers sends a fixed camera-view command straight to
        /// eventManager.ActionPerformed with no argument, instead of going through TriggerEvent.
        /// </summary>
        private void c1CommandShowBottom_Click(object sender, ClickEventArgs e)
        {
            eventManager.ActionPerformed(CommandsAndStates.ViewBottom);
        }

        private void c1CommandShowRight_Click(object sender, ClickEventArgs e)
        {
            eventManager.ActionPerformed(CommandsAndStates.ViewRight);
        }

        private void c1CommandShowBack_Click(object sender, ClickEventArgs e)
        {
            eventManager.ActionPerformed(CommandsAndStates.ViewBack);
        }

        private void c1CommandShowPersp_Click(object sender, ClickEventArgs e)
        {
            eventManager.ActionPerformed(CommandsAndStates.ViewPersp);
        }

        private void c1CommandShowTop_Click(object sender, ClickEventArgs e)
        {
            eventManager.ActionPerformed(CommandsAndStates.ViewTop);
        }

        private void c1CommandShowLeft_Click(object sender, ClickEventArgs e)
        {
            eventManager.ActionPerformed(CommandsAndStates.ViewLeft);
        }

        private void c1CommandShowFront_Click(object sender, ClickEventArgs e)
        {
            eventManager.ActionPerformed(CommandsAndStates.ViewFront);
        }       

        /// <summary>
        /// Only the change to an empty selection is handled here. Picking an item is handled in
        /// MousePressed, which sends ObjectFromList with the item's index.
        /// </summary>
        private void listViewObjects_SelectedIndexChanged(object sender, System.EventArgs e)
        {            
            if (listViewObjects.SelectedItems.Count == 0)
            {   
                TriggerEvent(CommandsAndStates.ObjectDeselect);
            }
        }

        private void listViewObjects_LostFocus(object sender, System.EventArgs e)
        {
            
        }        

        /// <summary>
        /// Any exception thrown by the base painting is caught and passed to LogEvent as an Error
        /// entry with a null message. If no listener is attached, the exception is dropped and
        /// painting carries on.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                base.OnPaint(e);
            }
            catch (Exception ex)
            {
                if (LogEvent != null)
                {
                    LogEvent.Invoke(EventLogEntryType.Error, null, ex);
                }
            }            
        }

        /// <summary>
        /// Public handler that raises SessionClose and ignores its sender and arguments.
        /// </summary>
        public void Close(object sender, System.EventArgs e)
        {
            TriggerEvent(CommandsAndStates.SessionClose);
        }

        /// <summary>
        /// Shifts the loaded form by the origin of the working area of the screen that shows this
        /// control. For a working area at (0,40), a form at (100,100) moves to (100,140). A working
        /// area at (0,0) makes Location empty, so the form stays where it is. The sender must be a
        /// Form, or the cast throws.
        /// </summary>
        public void subForm_Load(object sender, System.EventArgs e)
        {
            Rectangle workingArea = Screen.FromControl(this).WorkingArea;
            Point visibleArea = workingArea.Location;
            if (!visibleArea.IsEmpty)
            {
                Form form = (Form)sender;
                form.SetDesktopLocation(form.Location.X + workingArea.X, form.Location.Y + workingArea.Y);
            }
        }

        /// <summary>
        /// Runs Mark on the clicked command before raising SelectLine. SelectSection and
        /// SelectObject below follow the same order with their own commands.
        /// </summary>
        private void SelectLine(object sender, ClickEventArgs e)
        {
            Mark(sender);
            TriggerEvent(CommandsAndStates.SelectLine);
        }

        private void SelectSection(object sender, ClickEventArgs e)
        {
            Mark(sender);
            TriggerEvent(CommandsAndStates.SectionSelect);
        }

        private void SelectObject(object sender, ClickEventArgs e)
        {
            Mark(sender);
            TriggerEvent(CommandsAndStates.ObjectSelect);
        }

        /// <summary>
        /// Switches intersection mode off first, so it stays on only when the intersection option
        /// is chosen. The options are tested in order: full, partial, key points, intersection. The
        /// first checked one wins. If none is checked, no event is sent and intersection mode stays
        /// off.
        /// </summary>
        private void SelectAny(object sender, ClickEventArgs e)
        {
            ViewPanel.IntersectionModeOn = false;
            if (c1CommandSelectFull.Checked)
            {
                TriggerEvent(CommandsAndStates.SelectObjectFull);
            }
            else if (c1CommandSelectPartial.Checked)
            {
                TriggerEvent(CommandsAndStates.SectionFloatWindowSwitch);
            }
            else if (c1CommandSelectKeyPoints.Checked)
            {
                TriggerEvent(CommandsAndStates.SelectLine);
            } else if (c1CommandSelectIntersection.Checked)
            {
                ViewPanel.IntersectionModeOn = true;
                TriggerEvent(CommandsAndStates.IntersectionSelect);
            }
        }

        private void BeginNewSection(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.SectionNewBegin);
        }

        private void BeginAppendSection(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.SectionAppendBegin);
        }

        private void ShowProperty(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ObjectProperty);
        }

        private void Delete(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ObjectDelete);
        }

        /// <summary>
        /// Sends SnapToGrid with the inverse of the command's Checked value. SnapSection does the
        /// same for SnapToSectionGrid.
        /// </summary>
        private void Snap(object sender, ClickEventArgs e)
        {
            C1Command cm = (C1Command)sender;
            eventManager.ActionPerformed(CommandsAndStates.SnapToGrid, cm.Checked == false);
        }

        private void SnapSection(object sender, ClickEventArgs e)
        {
            C1Command cm = (C1Command)sender;
            eventManager.ActionPerformed(CommandsAndStates.SnapToSectionGrid, cm.Checked == false);
        }

        private void DrawLine(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ObjectDraw);
        }

        private void NewObject(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.NewObject);
        }

        private void DrawPolyLine(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ObjectDrawPoly);
        }

        private void ClearDrawing(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ObjectClear);
        }

        /// <summary>
        /// Only writes a trace line to the console and raises no command.
        /// </summary>
        private void SelectionLevelList(object sender, DropDownEventArgs e)
        {
            Console.WriteLine("selectionLevelList()");
        }

        /// <summary>
        /// Runs MarkSelectionLevel on the clicked command, then calls the ClickEventArgs overload
        /// of SelectAny, which decides from the Checked flags of the selection options what to
        /// send.
        /// </summary>
        private void SelectionLevel(object sender, ClickEventArgs e)
        {
            MarkSelectionLevel((C1Command)sender);
            SelectAny(sender, e);
        }

        /// <summary>
        /// Overload for checked-state changes: it copies the selection menu's Checked value onto
        /// c1CommandSelect and raises no command.
        /// </summary>
        private void SelectAny(object sender, CheckedChangedEventArgs e)
        {
            c1CommandSelect.Checked = ((C1Command)c1CommandSelectionMenu).Checked;
        }

        /// <summary>
        /// Passes Checked unchanged, unlike Snap, which passes its inverse.
        /// </summary>
        private void SelectionRegionSensitivity(object sender, ClickEventArgs e)
        {
            C1Command cm = (C1Command)sender;
            eventManager.ActionPerformed(CommandsAndStates.SelectAreaSensitivity, cm.Checked);
        }        

        private void c1CommandRotateObject_Click(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ObjectRotate);
        }

        /// <summary>
        /// Uses the existing vehicle position GUI if there is one; otherwise it opens one with
        /// PopupVehiclePosition. Either way the rotation input gets focus, and ObjectRotate is
        /// raised afterwards in both cases.
        /// </summary>
        private void c1CommandRotateVehicle_Click(object sender, ClickEventArgs e)
        {
            if (interfaceManager.VehiclePositionGUI == null)
            {
                VehiclePositionControl positionControl = PopupVehiclePosition();
                positionControl.FocusOnRotation();
            }
            else
            {
                interfaceManager.VehiclePositionGUI.FocusOnRotation();
            }
            TriggerEvent(CommandsAndStates.ObjectRotate);
        }

        /// <summary>
        /// Finds the item under the current cursor position (Control.MousePosition turned into
        /// client coordinates), not under e's coordinates. A press on empty space returns without
        /// an event. The sender must be a ListView. The item's index goes to ObjectFromList after
        /// Mark runs on the item.
        /// </summary>
        private void MousePressed(object sender, MouseEventArgs e)
        {
            ListView listViewEx = (ListView)sender;
            Point pointToClientPos = listViewEx.PointToClient(Control.MousePosition);
            ListViewItem selItem = listViewEx.GetItemAt(pointToClientPos.X, pointToClientPos.Y);
            if (selItem == null)
                return;
            int itemNumber = selItem.Index;
            Mark(selItem);
            eventManager.ActionPerformed(CommandsAndStates.ObjectFromList, itemNumber);
        }

        private void OpenFile(object sender, ClickEventArgs e)
        {
            // The callback LayoutImportedFromExternalSourceEvent runs only after the open event has been sent, and only if it is set.
            TriggerEvent(CommandsAndStates.SessionOpen);
            if (LayoutImportedFromExternalSourceEvent != null)
                LayoutImportedFromExternalSourceEvent();
        }

        /// <summary>
        /// Raises SessionUpdate with no argument. ImportObject and ViewLayout below follow the same
        /// pattern with ObjectImport and SessionClear.
        /// </summary>
        private void UpdateFile(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.SessionUpdate);
        }

        private void ImportObject(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ObjectImport);
        }

        private void ViewLayout(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.SessionClear);
        }

        /// <summary>
        /// Menu and ribbon direction handlers both pass the state unchanged: Checked from the
        /// C1Command, Pressed from the RibbonToggleButton.
        /// </summary>
        private void c1CommandDirection_Click(object sender, ClickEventArgs e)
        {
            C1Command cm = (C1Command)sender;
            eventManager.ActionPerformed(CommandsAndStates.SwitchDirection, cm.Checked);
        }

        private void ShowDirection_Click(object sender, EventArgs e)
        {
            RibbonToggleButton rb = (RibbonToggleButton)sender;
            eventManager.ActionPerformed(CommandsAndStates.SwitchDirection, rb.Pressed);
        }

        /// <summary>
        /// The menu version passes the inverse of Checked, while the ribbon version below passes
        /// Pressed as it is. Both send ShowAxisBorder.
        /// </summary>
        private void c1CommandAxis_Click(object sender, ClickEventArgs e)
        {
            C1Command cm = (C1Command)sender;
            eventManager.ActionPerformed(CommandsAndStates.ShowAxisBorder, cm.Checked == false);
        }

        private void ribbonButtonAxis_Click(object sender, EventArgs e)
        {
            RibbonToggleButton rb = (RibbonToggleButton)sender;
            eventManager.ActionPerformed(CommandsAndStates.ShowAxisBorder, rb.Pressed);
        }

        private void GridProperty(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.GridProperty);
        }

        /// <summary>
        /// The menu and ribbon background toggles both pass the state unchanged to
        /// Toggle3DBackground.
        /// </summary>
        private void ToggleBackground(object sender, ClickEventArgs e)
        {
            C1Command cm = (C1Command)sender;
            eventManager.ActionPerformed(CommandsAndStates.Toggle3DBackground, cm.Checked);
        }

        private void ToggleBackground_Click(object sender, EventArgs e)
        {
            RibbonToggleButton rb = (RibbonToggleButton)sender;
            eventManager.ActionPerformed(CommandsAndStates.Toggle3DBackground, rb.Pressed);
        }

        /// <summary>
        /// The menu command and the ribbon button raise the same Setting3DProperties event. The
        /// attach, merge and layout pairs below also pair up this way.
        /// </summary>
        private void c1Command3DProperties_Click(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.Setting3DProperties);
        }

        private void Settings3D_Click(object sender, EventArgs e)
        {
            TriggerEvent(CommandsAndStates.Setting3DProperties);
        }

        private void DrawingTools(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.SectionToolShow);
        }

        private void SectionGraphics(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.SectionGraphicsMenu);
        }

        private void c1CommandAttach_Click(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ObjectAddToEnd);
        }

        private void ribbonButtonAttach_Click(object sender, EventArgs e)
        {
            TriggerEvent(CommandsAndStates.ObjectAddToEnd);
        }

        private void c1CommandValidateSections_Click(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.SectionValidate);
        }

        private void c1CommandMerge_Click(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ObjectMerge);
        }

        private void ribbonButtonMergeSections_Click(object sender, EventArgs e)
        {
            TriggerEvent(CommandsAndStates.ObjectMerge);
        }

        /// <summary>
        /// Looks up a MiningTool for TOOL_ADMINLAYERS with this control as context and runs it. If
        /// no tool is returned, the click does nothing. Layers_Click is the ribbon counterpart with
        /// the same body.
        /// </summary>
        private void c1CommandLayers_Click(object sender, ClickEventArgs e)
        {
            MiningTool mt = MiningTool.CommandHandlerFor(CommandsAndStates.TOOL_ADMINLAYERS, this);
            if (mt != null)
            {
                mt.Exec();
            }
        }

        private void Layers_Click(object sender, EventArgs e)
        {
            MiningTool mt = MiningTool.CommandHandlerFor(CommandsAndStates.TOOL_ADMINLAYERS, this);
            if (mt != null)
            {
                mt.Exec();
            }
        }

        /// <summary>
        /// Raises CommandAssignObjectsTool. The ribbon handler below raises the same event.
        /// </summary>
        private void c1CommandLayoutTool_Click(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.CommandAssignObjectsTool);
        }         

        private void ribbonButtonManageLayout_Click(object sender, EventArgs e)
        {
            TriggerEvent(CommandsAndStates.CommandAssignObjectsTool);
        }


        /// <summary>
        /// Each of the four section handlers here raises one fixed section command with no
        /// argument: start point, lock direction, unlock direction and change direction.
        /// </summary>
        private void startPoint(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.SectionSelectStart);
        }

        private void directionLock(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.SectionLockDirection);
        }

        private void directionUnlock(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.SectionUnLockDirection);
        }

        private void directionChange(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.SectionChangeDirection);
        }

        /// <summary>
        /// The move command depends on the selection mode. In full mode, the argument is true only
        /// when the click came through c1CommandLinkObjectMenuMove. In key-point mode
        /// ObjectMoveVertex is sent. If no mode is checked, nothing is sent.
        /// </summary>
        private void c1CommandMoveObject_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            if (c1CommandSelectFull.Checked)
            {
                bool above = e.CallerLink == c1CommandLinkObjectMenuMove;
                TriggerEvent(CommandsAndStates.ObjectMoveFigure, above);
            }
            else if (c1CommandSelectPartial.Checked)
            {
            }
            else if (c1CommandSelectKeyPoints.Checked)
            {
                TriggerEvent(CommandsAndStates.ObjectMoveVertex);
            }
        }

        /// <summary>
        /// Applies to the selected sections only. The new flag is the inverse of Checked.
        /// VisibleByUser keeps the user's choice, and Visible is that choice AND the SectionVisible
        /// filter, taken as true when there is no filter. For example, showing a section the filter
        /// rejects gives VisibleByUser true and Visible false. The same flag is then sent with
        /// SectionVisible.
        /// </summary>
        private void c1CommandVisible_Click(object sender, ClickEventArgs e)
        {
            C1Command cm = (C1Command)sender;
            bool newVisibilityFlag = cm.Checked == false;

            SceneGraph sg = this.ModelContent.GetSelection();
            for (int i = 0; i < sg.SectionCount; i++)
            {
                Section sec = sg.GetSection(i);
                sec.VisibleByUser = newVisibilityFlag;

                bool visibleBySetting = (SectionVisible == null || SectionVisible.Invoke(sec));
                sec.Visible = newVisibilityFlag && visibleBySetting;
            }

            eventManager.ActionPerformed(CommandsAndStates.SectionVisible, cm.Checked == false);
        }

        private void c1CommandZoomToSelection_Click(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ZoomToSelection);
        }

        /// <summary>
        /// Validation is requested when the model has fewer than 1000 sections or fewer than 30 are
        /// selected. For example, 800 total gives true whatever is selected, 1500 total with 20
        /// selected gives true, and 1500 total with 40 selected gives false.
        /// </summary>
        private void c1CommandValidateSection_Click(object sender, ClickEventArgs e)
        {
            int totalSections = ModelContent.SectionCount;
            int selectedSections = ModelContent.GetSelection().SectionCount;
            bool performValidation = ((totalSections < 1000) || (selectedSections < 30));
            TriggerEvent(CommandsAndStates.SectionValidateOne, performValidation);

            // When validation is skipped, a Validate selection event is raised through ModelContentChanged instead,
            // if a listener is set.
            if (!performValidation && ModelContentChanged != null)
                ModelContentChanged.Invoke(new SceneEvent(SceneEvent.EventSet.Selection, SceneEvent.EventType.Validate, null));
        }

        private void allSectionsSelect(object sender, ClickEventArgs e)
        {   
            TriggerEvent(CommandsAndStates.SelectObjectAll);
        }

        /// <summary>
        /// Covers every section in the model, not just the selection. Each one is marked visible by
        /// the user, and its Visible flag then rests only on the SectionVisible filter, taken as
        /// true when there is no filter.
        /// </summary>
        private void c1CommandVisibleAll_Click(object sender, ClickEventArgs e)
        {
            SceneGraph sg = this.ModelContent;
            for (int i = 0; i < sg.SectionCount; i++)
            {
                Section sec = sg.GetSection(i);
                sec.VisibleByUser = true;
                sec.Visible = (SectionVisible == null || SectionVisible.Invoke(sec));
            }

            TriggerEvent(CommandsAndStates.SectionVisibleAll);
        }

        private void setAsSection(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ObjectToSection);
        }

        private void setAsSection2(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ObjectToSection2);
        }

        private void setAsLayer(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.CreateLayer);
        }

        /// <summary>
        /// Passes true with ObjectAddToEnd, whereas the attach handlers above raise the same
        /// command through TriggerEvent with no argument.
        /// </summary>
        private void c1CommandAttachSelected_Click(object sender, ClickEventArgs e)
        {
            eventManager.ActionPerformed(CommandsAndStates.ObjectAddToEnd, true);
        }

        /// <summary>
        /// Calls ActionPerformed with no extra argument.
        /// </summary>
        private void c1CommandDetachSelected_Click(object sender, ClickEventArgs e)
        {
            eventManager.ActionPerformed(CommandsAndStates.ObjectUnAttachFromPrevNext);
        }

        private void c1CommandShowDistance_Click(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ObjectDistance);
        }

        /// <summary>
        /// The view-navigation handlers from here to setRotCenter each raise one fixed view command
        /// with no argument.
        /// </summary>
        private void translate(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.TranslateView);
        }

        private void rotateHorisontal(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.RotateView);
        }

        private void rotateVertical(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ElevateView);
        }

        private void zoomDiscrete(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ZoomView);
        }

        private void zoomContinuous(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ContinuousZoom);
        }

        private void zoomFrame(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.ZoomViewFrame);
        }

        private void LookAt(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.CenterView);
        }

        private void setRotCenter(object sender, ClickEventArgs e)
        {
            TriggerEvent(CommandsAndStates.SetRotationalCenter);
        }

        /// <summary>
        /// Holds four integers indexed by SectionProfileTypeEnum cast to int, so the enum's values
        /// must lie in 0 to 3 or the array access throws. Setting a value stores it and, for the
        /// four kinds listed, raises a command through owner.
        /// </summary>
        public class CGraphicProfile
        {            
            public DeveloperGUI owner;
            private int[] profileValues = new int[4];
            public CGraphicProfile(DeveloperGUI gui)
            {
                owner = gui;
            }
            /// <summary>
            /// The getter only reads the value. The setter stores it before raising the command, so
            /// reading the indexer while the command is handled returns the new value. For example,
            /// setting Track to 2 stores 2 and raises SectionProfileMark with 2. Other enum values
            /// are stored without raising any event.
            /// </summary>
            public int this[SectionProfileTypeEnum index]
            {
                get { return profileValues[(int)index]; }
                set
                {
                    profileValues[(int)index] = value;
                    switch (index)
                    {
                        case SectionProfileTypeEnum.Track:
                            owner.TriggerEvent(CommandsAndStates.SectionProfileMark, value);
                            break;
                        case SectionProfileTypeEnum.DisplayProjection:
                            owner.TriggerEvent(CommandsAndStates.UniversalCommand, value);
                            break;
                        case SectionProfileTypeEnum.CodLegend:
                            owner.TriggerEvent(CommandsAndStates.SectionMeldAllow, value);
                            break;
                        case SectionProfileTypeEnum.LolLegend:
                            owner.TriggerEvent(CommandsAndStates.SectionMeldLock, value);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// NoneSelected is explicitly 0, so it is the default value of this enum.
        /// </summary>
        public enum ContextMenuTypeEnum { NoneSelected = 0, ObjectSelected, SectionSelected };

        /// <summary>
        /// Gets the context menu and the kind of selection it was opened for.
        /// </summary>
        public delegate void BeforeContextMenuPopupDelegate(C1ContextMenu menu, ContextMenuTypeEnum menuType);

        /// <summary>
        /// Gets the scope of a scene event and the list of selected items.
        /// </summary>
        public delegate void DisplayDelegate(SceneEvent.EventSet scope, ArrayList selection);

        /// <summary>
        /// Values are fixed at 10 to 15, so integers cast to this enum must use those numbers
        /// rather than starting at 0.
        /// </summary>
        public enum DisplayLayoutMode { Drawer = 10,
            Planner = 11,
            Designer = 12,
            Fullscreen = 13,
            Runtime = 14,
            Studio = 15
        }

        /// <summary>
        /// Per-section filter with the same shape as the SectionVisible call in the visibility
        /// handlers, which treat a missing filter as allowing the section.
        /// </summary>
        public delegate bool VisibleFilterDelegate(Section sec);

        /// <summary>
        /// Takes a vertex id and returns a boolean.
        /// </summary>
        public delegate bool GetIntersectionPropertyDelegate(Guid vertexID);        

        /// <summary>
        /// Gets a list of ids.
        /// </summary>
        public delegate void ShowIntersectionPropertyDelegate(List<Guid> iList);        

        
        /// <summary>
        /// Takes no arguments, matching the call OpenFile makes after it raises SessionOpen.
        /// </summary>
        public delegate void LayoutImportedFromExternalSourceDelegate();

        /// <summary>
        /// OnPaint calls a delegate of this shape with a null message and the caught exception.
        /// </summary>
        public delegate void LogDelegate(EventLogEntryType type, string message, Exception e);

        /// <summary>
        /// Gets a scene event, like the one c1CommandValidateSection_Click passes to
        /// ModelContentChanged.
        /// </summary>
        public delegate void NotifyDelegate(SceneEvent action);

        /// <summary>
        /// Gets a single status message string.
        /// </summary>
        public delegate void StatusDelegate(string message);
    }
}
