/*
 * Turns toolbar and menu commands, mouse events on view panels and key presses into calls on a
 * CommandHandler, DevHandler, SimOperator and ViewListener, driven by one interaction mode held in
 * the state field. The ActionPerformed overloads either run a command at once or switch state to a
 * mode. MousePressed, MouseMoved and MouseReleased then dispatch on that mode: a left press
 * typically starts an action (Translate becomes Translating), each move follows it, and a left
 * release or second press commits it while a right press cancels it. Commands that open a dialog
 * save the previous mode in returnState and set resumeState, so closing the dialog or ending a
 * middle-button rotation can put the mode back. mousePos keeps the last pressed position, which
 * HasMoved uses to tell a click from a drag. currentView is set only by SetCurrent, which
 * MousePressed calls first, so the move, release and wheel handlers rely on an earlier press.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Command;
using static Extensions.DeveloperGUI;
using DriveDevelopment;
using log4net;
using PelviNor;
using Section = SyvoLia.Baseclasses.Section;
using SyvoLia.Baseclasses;
using SyvoLia.Baseclasses.Collections;
using SyvoLia.Core.Settings;
using DialogResult = System.Windows.Forms.DialogResult;

namespace Extensions
{
    /// <summary>
    /// The command given to the constructor is what ActionPerformed() and the ButtonPressed
    /// handlers run, while the mouse and key handlers act on the state field instead. The mode
    /// fields, the disabled flags and mousePos are instance fields, so separate instances do not
    /// share them.
    /// </summary>
    public class CommandListener : MouseListener, KeyListener, ActionListener
    {
        /// <summary>
        /// X and Y index the two-element position arrays returned by GetWinPosition and stored in
        /// mousePos: pos[X] is the first coordinate and pos[Y] the second, as HasMoved and
        /// SetRotCenter read them.
        /// </summary>
        public const int X = 0;
        public const int Y = 1;
        /// <summary>
        /// One discrete zoom step. A left press in DiscreteZoom mode zooms by +0.1 and a right
        /// press by -0.1. The X and Z shortcuts pass -1 and +1 to the menu overload, which
        /// multiplies by this value. A wheel delta of 240 gives 2 notches, so a zoom of 0.2.
        /// </summary>
        public const float ZoomDiscreteIncrements = 0.1f;
        /// <summary>
        /// Logs presses of disabled commands, commands that no switch handles, and every
        /// ButtonPressed call with the command it runs.
        /// </summary>
        private static ILog logger = LogManager.GetLogger(typeof(CommandListener));
        /// <summary>
        /// state is the current interaction mode that all mouse handlers switch on. returnState is
        /// the mode put back when a dialog-style command (new section, line drawing, startpoint,
        /// attachment, insert point or station) ends. resumeState is the mode that ResumeCommand
        /// restores and that the end of a middle-button rotation compares against.
        /// </summary>
        CommandsAndStates state = CommandsAndStates.None, returnState, resumeState;
        /// <summary>
        /// Holds the mode that was active when the middle button was pressed. The press switches to
        /// RotateHorizontal, and a middle release in RotatePending or Rotating returns to this
        /// saved mode.
        /// </summary>
        CommandsAndStates restoredState = CommandsAndStates.None;
        // Used for disabling of toolbar buttons.
        bool[] disabledCommands = new bool[4];

        // Labels of the commands, indexed by command number.
        public static string[] CommandLabels = {
        /*  0*/"Define section",
        /*  1*/"Draw lines",
        /*  2*/"Show axis",
        /*  3*/"Show grid",
        /*  4*/"Select section",
        /*  5*/"As new section",
        /*  6*/"Select point or line",
        /*  7*/"Area select",
        /*  8*/"Snap to line",
        /*  9*/"Open file",
        /* 10*/"Reset",
        /* 11*/"Disjoint lines",
        /* 12*/"Number of lines",
        /* 13*/"Number of points",
        /* 14*/"Shortest path",
        /* 15*/"Fill to boundary",
        /* 16*/"Show breakpoints",
        /* 17*/"Delete",
        /* 18*/"Rotate horisontal axis",
        /* 19*/"Translate",
        /* 20*/"Select drift",
        /* 21*/"Show small axis",
        /* 22*/"Append to section",
        /* 23*/"Rename section",
        /* 24*/"Remove section",
        /* 25*/"Show centreline",
        /* 26*/"Show floor",
        /* 27*/"Exit",
        /* 28*/"Fullscreen",
        /* 29*/"Show information",
        /* 30*/"Show unsectioned",
        /* 31*/"Set display surface",
        /* 32*/"Define new intersection",
        /* 33*/"Draw polyline",
        /* 34*/"Draw closed polyline",
        /* 35*/"Discrete zoom in/out",
        /* 36*/"Animate development",
        /* 37*/"Animate transport",
        /* 38*/"Pause/resume animation",
        /* 39*/"Open object file",
        /* 40*/"Select object",
        /* 41*/"Insert an object",
        /* 42*/"Resize object",
        /* 43*/"Remove object",
        /* 44*/"Do layout",
        /* 45*/"Simplified layout",
        /* 46*/"Reset layout",
        /* 47*/"Set simulation speed",
        /* 48*/"Set display interval",
        /* 49*/"Load simulation test layout",
        /* 50*/"Set availability",
        /* 51*/"Set speed limit",
        /* 52*/"Rename object",
        /* 53*/"Set view graphics",
        /* 54*/"Serialise graph",
        /* 55*/"Rotate vertical axis",
        /* 56*/"Continuous zoom in/out",
        /* 57*/"Zoom by frame",
        /* 58*/"Toggle display mode",
        /* 59*/"Load sample graph",
        /* 60*/"Show properties",
        /* 61*/"Show development direction",
        /* 62*/"Fill to end of line",
        /* 63*/"Route select",
        /* 64*/"Route unselect",
        /* 65*/"Route create",
        /* 66*/"New section",
        /* 67*/"Select section to append",
        /* 68*/"Cancel section",
        /* 69*/"Accept section",
        /* 70*/"Set view projection",
        /* 71*/"Print current layout",
        /* 72*/"Close window",
        /* 73*/"Accept current selection",
        /* 74*/"Select section/object",
        /* 75*/"One-way development",
        /* 76*/"Two-way development",
        /* 77*/"Change direction",
        /* 78*/"Set startpoint",
        /* 79*/"Cancel startpoint",
        /* 80*/"Accept startpoint",
        /* 81*/"Select startpoint",
        /* 82*/"Print current selection",
        /* 83*/"Peek at a file",
        /* 84*/"Update from file",
        /* 85*/"Open file from list",
        /* 86*/"Cancel display surface",
        /* 87*/"Set developed surface",
        /* 88*/"Set undeveloped surface",
        /* 89*/"Resume command",
        /* 90*/"Snap to section",
        /* 91*/"View layout",
        /* 92*/"Accept view layout",
        /* 93*/"Cancel view layout",
        /* 94*/"Open grid properties",
        /* 95*/"Close grid properties",
        /* 96*/"Select grid plane",
        /* 97*/"Unselect grid plane",
        /* 98*/"White background",
        /* 99*/"Open 3D view properties",
        /*100*/"Close 3D view properties",
        /*101*/"Move object",
        /*102*/"Set designer surface",
        /*103*/"Section completed",
        /*104*/"Open file completed",
        /*105*/"Enable/disable lighting",
        /*106*/"Show/hide normals",
        /*107*/"Using alternate path list",
        /*108*/"Line coordinates modified",
        /*109*/"Line completed",
        /*110*/"Close line properties",
        /*111*/"Polyline completed",
        /*112*/"Centre on point",
        /*113*/"Cancel current command",
        /*114*/"Open manual attachment",
        /*115*/"Close manual attachment",
        /*116*/"Select drawing fragment",
        /*117*/"Update the user interface",
        /*118*/"Remove sharp angles",
        /*119*/"Move object or section",
        /*120*/"Move section",
        /*121*/"Done inserting object",
        /*122*/"Select all sections",
        /*123*/"All sections visible",
        /*124*/"Select selection level",
        /*125*/"Select partial section",
        /*126*/"Select drawing gaps",
        /*127*/"Open drawing tools",
        /*128*/"Close drawing tools",
        /*129*/"Validate drawing content",
        /*130*/"Open image file",
        /*131*/"Move image object",
        /*132*/"Move point or line",
        /*133*/"Done moving point or line",
        /*134*/"Merge sections",
        /*135*/"Startpoint done",
        /*136*/"Add layer",
        /*137*/"Clear layer",
        /*138*/"Merge layers",
        /*139*/"Select layer",
        /*140*/"Open/close layer window",
        /*141*/"Promote to layer",
        /*142*/"Promote to section",
        /*143*/"Show/hide sections and objects",
        /*144*/"Select area sensitivity",
        /*145*/"Save file",
        /*146*/"Verify polyline",
        /*147*/"Look at",
        /*148*/"Zoom all",
        /*149*/"Set rotattion center",
        /*150*/"End insert station",
        /*151*/"Show front",
        /*152*/"Show front",
        /*153*/"Show front",
        /*154*/"Show front",
        /*155*/"Show front",
        /*156*/"Show front",
        /*157*/"Show front",
        /*158*/"Set new section"
        };

        /// <summary>
        /// The fixed command this instance stands for. ActionPerformed() and ButtonPressed run it,
        /// and ButtonPressed with EventArgs uses it to decide whether the sender's menu index
        /// should be passed along.
        /// </summary>
        private CommandsAndStates command;
        /// <summary>
        /// Receives display-mode changes, repaints and ShowCommand notifications. Several paths
        /// cast it to DevManager to reach the frame or scene, so those paths throw
        /// InvalidCastException unless the object really is a DevManager.
        /// </summary>
        private ViewListener display;
        /// <summary>
        /// Performs the scene work behind almost every command and mouse action: selection,
        /// boundaries, line and polyline drawing, moving, zooming, rotating and snapping.
        /// </summary>
        private CommandHandler handler;
        /// <summary>
        /// Handles development direction and startpoint commands: SetDirection, ToggleDirection,
        /// ShowDirection and SetStartpoint.
        /// </summary>
        private DevHandler developer;
        /// <summary>
        /// Controls animation: AnimateDevelopment toggles it, the accept overload starts or stops
        /// it, and ResetLayout closes it.
        /// </summary>
        private SimOperator simulator;
        /// <summary>
        /// The panel that the last mouse press happened on, set only through SetCurrent. It is null
        /// until the first press, so any command or handler that dereferences it before then throws
        /// NullReferenceException.
        /// </summary>
        private ViewPanel currentView;
        /// <summary>
        /// Set on the first Shift key-press during a middle-button rotation, so a repeated Shift
        /// key-press does not push the view matrix again. KeyReleased clears it when Shift is let
        /// go.
        /// </summary>
        private bool shiftPressed;
        /// <summary>
        /// Selects which shortcut table KeyPressed uses. SetActiveKeys sets it, Shift+X switches it
        /// to ShiftPrefix, and the next key other than Shift switches it back to Default.
        /// </summary>
        private CommandKeySet activeKeys;
        /// <summary>
        /// True while SnapToLine or SnapToSection is switched on. UpdateSnapMarker and the exit
        /// handling for DefineSection and InsertObject do nothing when it is false.
        /// </summary>
        private bool trackMovement;
        // Used for mouse tracking and velocity measurements:
        private int[] mousePos = new int[2];
        /// <summary>
        /// restoredProfile records the designer surface chosen through SetDesignerSurface.
        /// NewSection and InsertObject switch the default section appearance to Default, and
        /// SectionCompleted and CancelInsertStation put this recorded profile back.
        /// restoredProfile2 records the alternative surface in the same way.
        /// </summary>
        private SectionProfileEnum
            restoredProfile = SectionProfileEnum.Default,
            restoredProfile2 = SectionProfileEnum.Default;

        // Constructor
        public CommandListener(CommandsAndStates command,
                               CommandHandler handler,
                               DevHandler developer,
                               ViewListener display,
                               SimOperator simulator)
        {
            // The collaborators are stored as given, with no null check. A null reference only
            // shows up when a command path first calls through it.
            this.command = command;
            this.handler = handler;
            this.developer = developer;
            this.display = display;
            this.simulator = simulator;
        }

        #region ActionListener and ButtonListener Members

        /**********************************************************************/
        // Commands:
        /**********************************************************************/
        // Perform command via state or menu button
        /**********************************************************************/
        public void ActionPerformed()
        {
            // Runs the fixed command through the single-argument overload, so it gets the same
            // disabled check and MiningTool dispatch as a keyboard shortcut.
            ActionPerformed(command);
        }
        /**********************************************************************/
        // Perform command by keyboard shortcut
        /**********************************************************************/
        public void ActionPerformed(
            CommandsAndStates command)
        {
            // Only RotateHorizontal, Delete, SelectPointOrLine, SelectSectionOrObject and
            // SelectPartialSection can be reported as disabled. Returning here also skips the
            // final ShowCommand, so the UI does not show the refused command as active.
            if (IsDisabled(command))
            {
                logger.Info("    This command has been disabled.");
                return;
            }
            // Commands that MiningTool claims never reach the switch. A tool is built for the
            // frame, its close event is subscribed, it runs, and the command is shown before
            // returning. state is not changed on this path.
            if (MiningTool.IsHandled(command))
            {
                MiningTool tool =
                    MiningTool.CommandHandlerFor(command,
                                                 ((DevManager)display).GetFrame());
                // The handler unsubscribes itself when the tool closes, so the tool's event no
                // longer refers to this listener afterwards.
                tool.ToolClosedEvent += tool_ToolClosedEvent;
                tool.Exec();
                display.ShowCommand(command);
                return;
            }
            // Most cases either only set state, leaving the work to the next mouse press, or call
            // the handler and display directly. Every case ends at the ShowCommand call after the
            // switch.
            switch (command)
            {
                // Program control:
                case CommandsAndStates.Exit:
                    display.Exit();
                    break;
                case CommandsAndStates.ToggleDisplayMode:
                    // Toggles only between Planner and Designer. In any other layout mode, such as
                    // Fullscreen, nothing changes.
                    switch (display.GetDisplayMode())
                    {
                        case DisplayLayoutMode.Planner:
                            display.SetDisplayMode(DisplayLayoutMode.Designer);
                            break;
                        case DisplayLayoutMode.Designer:
                            display.SetDisplayMode(DisplayLayoutMode.Planner);
                            break;
                    }
                    break;
                case CommandsAndStates.Fullscreen:
                    display.SetDisplayMode(DisplayLayoutMode.Fullscreen);
                    break;
                case CommandsAndStates.LoadSampleGraph:
                    // Loads the default sample graph. The menu overload loads a chosen
                    // DrawingModel instead. ContentChanged then lets the display react to the new
                    // content.
                    handler.LoadSampleGraph();
                    display.SetDisplayMode(DevManager.Display.ContentChanged);
                    break;
                case CommandsAndStates.ShowProperties:
                    display.SetDisplayMode(DevManager.Display.Property);
                    break;
                    // Operator and user selection:
                case CommandsAndStates.SelectPointOrLine:
                    // BeginBoundary runs only when switching directly from station selection to
                    // point selection, and the SelectStation case does the same in the other
                    // direction. From any other mode only BeginSelection runs.
                    if (state == CommandsAndStates.SelectStation)
                    {
                        handler.BeginBoundary();
                    }
                    state = command;
                    handler.BeginSelection(SelectionLevel.Point);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.SelectStation:
                    if (state == CommandsAndStates.SelectPointOrLine)
                    {
                        handler.BeginBoundary();
                    }
                    state = command;
                    handler.BeginSelection(SelectionLevel.Station);
                    display.RepaintAll();
                    break;
                // This case and the following ones up to ZoomByFrame only set the mode. Their
                // actual work starts on the next mouse press in a view, in the matching case of
                // MousePressed.
                case CommandsAndStates.SelectSection:
                    state = command;
                    break;
                case CommandsAndStates.SelectObject:
                    state = command;
                    break;
                case CommandsAndStates.Translate:
                    state = command;
                    break;
                case CommandsAndStates.RotateHorizontal:
                    state = command;
                    break;
                case CommandsAndStates.RotateVertical:
                    state = command;
                    break;
                case CommandsAndStates.DiscreteZoom:
                    state = command;
                    break;
                case CommandsAndStates.ContinuousZoom:
                    state = command;
                    break;
                case CommandsAndStates.ZoomByFrame:
                    state = command;
                    break;
                // Starts a fresh boundary for vertex picking. In this mode a left press adds a
                // vertex and a right press, or Return, accepts the selection.
                case CommandsAndStates.DefineSection:
                    state = command;
                    handler.BeginBoundary();
                    display.RepaintAll();
                    break;
                // Saves the current mode in returnState for SectionCompleted to restore, enters
                // DefineSection and makes it the resume target. The selection commands stay
                // blocked until the section dialog closes. The default appearance is forced to
                // Default here, and SectionCompleted puts restoredProfile back.
                case CommandsAndStates.NewSection:
                    returnState = state;
                    state = CommandsAndStates.DefineSection;
                    resumeState = state;
                    Enable(InstructionSet.NoCommandDialog, false);
                    handler.BeginSection(false);
                    display.SetDisplayMode(DevManager.Display.OpenNewSection);
                    handler.SetDefaultSectionAppearance(
                        SectionProfileTypeEnum.Section,
                        SectionProfileEnum.Default);
                    display.Repaint();
                    display.RepaintAll();
                    break;
                // Same pattern as NewSection, but it starts in SelectSectionToAppend. There, left
                // presses pick the section to extend and a right press moves on to DefineSection
                // with BeginSection(true).
                case CommandsAndStates.AppendToSection:
                    returnState = state;
                    state = CommandsAndStates.SelectSectionToAppend;
                    resumeState = state;
                    Enable(InstructionSet.NoCommandDialog, false);
                    handler.BeginSection(false);
                    display.SetDisplayMode(DevManager.Display.OpenAppendSection);
                    handler.SetDefaultSectionAppearance(
                        SectionProfileTypeEnum.Section,
                        SectionProfileEnum.Default);
                    display.RepaintAll();
                    break;
                // Goes back to the mode saved by the last dialog-style command or drawing step.
                // The end of a middle-button rotation also arrives here when the mode before the
                // rotation equals resumeState.
                case CommandsAndStates.ResumeCommand:
                    state = resumeState;
                    break;
                // Only asks for confirmation by switching to VerifyDelete. The removal itself
                // happens when the confirmation arrives as ActionPerformed(Delete, true).
                case CommandsAndStates.Delete:
                    if (disabledCommands[1])
                        break;
                    display.SetDisplayMode(DevManager.Display.VerifyDelete);
                    break;
                case CommandsAndStates.ResetLayout:
                    // Closes the simulator and repaints, with no change to state.
                    simulator.Close();
                    display.RepaintAll();
                    break;
                case CommandsAndStates.AnimateDevelopment:
                    // Each call flips the animation between running and paused. The accept
                    // overload of the same command starts or stops it explicitly.
                    simulator.ToggleAnimation();
                    break;
                case CommandsAndStates.PrintCurrentLayout:
                    // The flag selects what PrintScene prints: true for the whole layout, false
                    // for the current selection (PrintCurrentSelection, also bound to Shift+X then
                    // Shift+P).
                    handler.PrintScene(true);
                    break;
                case CommandsAndStates.PrintCurrentSelection:
                    handler.PrintScene(false);
                    break;
                case CommandsAndStates.AcceptCurrentSelection:
                    // Reached from the menu, from a right press in DefineSection and from Return
                    // in DefineSection. The boundary is expanded before it is shown, then both the
                    // command panel and the views are repainted.
                    handler.ExpandBoundary();
                    handler.ShowBoundary();
                    display.Repaint();
                    display.RepaintAll();
                    break;
                case CommandsAndStates.SelectSectionOrObject:
                    // Enters section-level selection. In this mode a left press starts an area
                    // selection and a right press opens popup menu 1.
                    state = command;
                    handler.BeginSelection(SelectionLevel.Section);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.OneWayDevelopment:
                    // SetDirection gets true for one-way development and false for two-way.
                    // ChangeDirection flips whatever direction is current.
                    developer.SetDirection(true);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.TwoWayDevelopment:
                    developer.SetDirection(false);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.ChangeDirection:
                    developer.ToggleDirection();
                    display.RepaintAll();
                    break;
                case CommandsAndStates.SetStartpoint:
                    // Follows the dialog pattern: the old mode goes to returnState and the
                    // selection commands are blocked. StartpointDone later restores the mode,
                    // unblocks the commands and closes the panel.
                    returnState = state;
                    state = command;
                    resumeState = state;
                    Enable(InstructionSet.NoCommandDialog, false);
                    handler.SelectBoundary();
                    handler.ShowBoundary();
                    display.SetDisplayMode(DevManager.Display.OpenStartpoint);
                    break;
                case CommandsAndStates.SetDisplaySurface:
                    display.SetDisplayMode(DevManager.Display.OpenSectionGraphics);
                    display.Repaint();
                    break;
                // A 3D settings change closes the section graphics panel exactly as cancelling it
                // does.
                case CommandsAndStates.Settings3DChanged:
                case CommandsAndStates.CancelDisplaySurface:
                    display.SetDisplayMode(DevManager.Display.CloseSectionGraphics);
                    break;
                case CommandsAndStates.ViewLayout:
                    display.SetDisplayMode(DevManager.Display.OpenViewLayout);
                    display.Repaint();
                    break;
                case CommandsAndStates.AcceptViewLayout:
                    display.SetDisplayMode(DevManager.Display.LayoutChanged);
                    break;
                case CommandsAndStates.CancelViewLayout:
                    display.SetDisplayMode(DevManager.Display.CloseViewLayout);
                    break;
                case CommandsAndStates.OpenGridProperties:
                    display.SetDisplayMode(DevManager.Display.OpenGrid);
                    display.Repaint();
                    break;
                case CommandsAndStates.CloseGridProperties:
                    display.SetDisplayMode(DevManager.Display.CloseGrid);
                    break;
                case CommandsAndStates.ShowGrid:
                    handler.ShowGrid(currentView);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.Open3DViewProperties:
                    display.SetDisplayMode(DevManager.Display.OpenViewProperties);
                    display.Repaint();
                    break;
                case CommandsAndStates.Close3DViewProperties:
                    display.SetDisplayMode(DevManager.Display.CloseViewProperties);
                    break;
                case CommandsAndStates.ToggleNormals:
                    handler.ShowNormals();
                    display.RepaintAll();
                    break;
                // Saves the mode like the other drawing commands but leaves the selection commands
                // enabled. Each left press in a fixed projection then starts a line (DrawingLine),
                // and CloseLineProperties restores returnState.
                case CommandsAndStates.DrawLines:
                    returnState = state;
                    state = command;
                    resumeState = state;
                    display.SetDisplayMode(DevManager.Display.OpenPosition);
                    display.Repaint();
                    break;
                case CommandsAndStates.VerifyPolyline:
                    // Polyline drawing is allowed only in a fixed projection. Otherwise the
                    // display shows ActionDenied and the mode is left alone. The nested call shows
                    // DrawPolyline, then this call also shows VerifyPolyline.
                    if (currentView.IsFixedProjection())
                        ActionPerformed(CommandsAndStates.DrawPolyline);
                    else
                        display.SetDisplayMode(
                            DevManager.Display.ActionDenied);
                    break;
                case CommandsAndStates.InsertStation:
                    // Uses the dialog pattern. CancelInsertStation later restores returnState and
                    // re-enables the commands blocked here.
                    returnState = state;
                    state = command;
                    resumeState = state;
                    Enable(InstructionSet.NoCommandDialog, false);
                    display.SetDisplayMode(DevManager.Display.NewStation);
                    display.Repaint();
                    break;
                case CommandsAndStates.InsertPoint:
                    // Uses the dialog pattern. Left presses pick vertices, and DoneInsertPoint
                    // with a flag restores returnState and closes the panel.
                    returnState = state;
                    state = command;
                    resumeState = state;
                    Enable(InstructionSet.NoCommandDialog, false);
                    display.SetDisplayMode(DevManager.Display.InsertPoint);
                    display.Repaint();
                    break;
                case CommandsAndStates.DrawPolyline:
                    // BeginPolyLine(false) starts an open polyline. The first left press in a
                    // fixed projection then moves to DrawingPolyline.
                    returnState = state;
                    state = command;
                    resumeState = state;
                    Enable(InstructionSet.NoCommandDialog, false);
                    handler.BeginPolyLine(false);
                    display.SetDisplayMode(DevManager.Display.OpenPosition);
                    display.Repaint();
                    break;
                case CommandsAndStates.DrawClosedPolyline:
                    // The mode is DrawPolyline, the same as for an open polyline, so all later
                    // mouse handling is shared. Only the true passed to BeginPolyLine marks the
                    // polyline as closed.
                    returnState = state;
                    state = CommandsAndStates.DrawPolyline;
                    resumeState = state;
                    Enable(InstructionSet.NoCommandDialog, false);
                    handler.BeginPolyLine(true);
                    display.SetDisplayMode(DevManager.Display.OpenPosition);
                    display.Repaint();
                    break;
                case CommandsAndStates.Reset:
                    handler.ResetScene();
                    display.RepaintAll();
                    break;
                case CommandsAndStates.LineCoordinatesModified:
                    // Refreshes both the command panel (Repaint) and every view (RepaintAll). Line
                    // completion and every mouse move while drawing send this command, so it runs
                    // very often during drawing.
                    display.Repaint();
                    display.RepaintAll();
                    break;
                case CommandsAndStates.CloseLineProperties:
                    // Ends line drawing: returns to the saved mode, unblocks the selection
                    // commands and closes the position panel.
                    state = returnState;
                    Enable(InstructionSet.NoCommandDialog, true);
                    display.SetDisplayMode(DevManager.Display.ClosePosition);
                    break;
                case CommandsAndStates.CentreOnPoint:
                    // Each following left press recentres the current view on the pressed point,
                    // until another mode is chosen.
                    state = command;
                    break;
                case CommandsAndStates.OpenManualAttachment:
                    // Uses the dialog pattern, then BeginAttach. The panel closes through
                    // CloseManualAttachment, which restores returnState and passes the accept flag
                    // to EndAttach.
                    returnState = state;
                    state = command;
                    resumeState = state;
                    Enable(InstructionSet.NoCommandDialog, false);
                    handler.BeginAttach();
                    display.SetDisplayMode(DevManager.Display.OpenAttach);
                    display.Repaint();
                    display.RepaintAll();
                    break;
                case CommandsAndStates.SelectDrawingFragment:
                    // A plain call only tells the display that the attachment changed. The menu
                    // overload with an index selects the fragments themselves.
                    display.SetDisplayMode(DevManager.Display.AttachChanged);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.MoveObject:
                    // Enters MovingStation directly, without a press. Mouse moves then follow the
                    // station, and a left press, right press or left release finishes the move
                    // through the accept overload.
                    state = CommandsAndStates.MovingStation;
                    handler.BeginMoveStation();
                    break;
                case CommandsAndStates.MoveSection:
                    // Section moves are allowed only in a fixed projection. mousePos, the last
                    // press position, is the anchor for the move. In other projections
                    // BeginMove(false) runs and the display shows ActionDenied.
                    if (currentView.IsFixedProjection())
                    {                   
                        state = CommandsAndStates.MovingSection;
                        handler.BeginMoveSection(currentView,
                                                 mousePos);
                    }
                    else
                    {
                        handler.BeginMove(false);
                        display.SetDisplayMode(
                            DevManager.Display.ActionDenied);
                    }
                    break;
                case CommandsAndStates.MoveImageObject:
                    // Outside a fixed projection the command is ignored without any message,
                    // unlike MoveSection.
                    if (!currentView.IsFixedProjection())
                        break;
                    state = CommandsAndStates.MovingImage;
                    handler.BeginMoveImage(currentView,
                                           mousePos);
                    break;
                // Object handling:
                case CommandsAndStates.DoneInsertingObject:
                    // Ends the insertion and repaints. Reached from the menu, from a right press
                    // in InsertObject and from Return in InsertObject. The mode itself is not
                    // changed here.
                    handler.EndInsertStation();
                    display.RepaintAll();
                    break;
                case CommandsAndStates.CancelInsertStation:
                    // Restores the saved mode and the designer surface profile before the handler
                    // cancels. ShowCommand(state) shows the restored mode, and the ShowCommand
                    // after the switch then also shows this command.
                    state = returnState;
                    handler.SetDefaultSectionAppearance(
                        SectionProfileTypeEnum.Section,
                        restoredProfile);
                    handler.CancelInsertStation();
                    Enable(InstructionSet.NoCommandDialog, true);
                    Enable(CommandsAndStates.InsertStation, true);
                    Enable(CommandsAndStates.DrawPolyline, true);
                    display.RepaintAll();
                    display.ShowCommand(state);
                    break;
                case CommandsAndStates.DoneInsertPoint:
                    // Ends the insertion in the handler only. The mode stays InsertPoint until the
                    // flag overload of DoneInsertPoint restores returnState.
                    handler.EndInsertPoint();
                    display.RepaintAll();
                    break;
                case CommandsAndStates.SelectAllSections:
                    handler.SelectAllSections();
                    display.RepaintAll();
                    break;
                case CommandsAndStates.AllSectionsVisible:
                    handler.SetAllElementsVisible();
                    display.RepaintAll();
                    break;
                case CommandsAndStates.SelectPartialSection:
                    // Enters element-level selection. In this mode a left press starts an area
                    // selection and a right press opens popup menu 2.
                    state = command;
                    handler.BeginSelection(SelectionLevel.SectionElement);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.OpenDrawingTools:
                    display.SetDisplayMode(DevManager.Display.OpenDrawingTools);
                    display.Repaint();
                    break;
                case CommandsAndStates.CloseDrawingTools:
                    display.SetDisplayMode(DevManager.Display.CloseDrawingTools);
                    break;
                case CommandsAndStates.ValidateDrawingContent:
                    handler.ValidateDrawingContent();
                    display.RepaintAll();
                    break;
                case CommandsAndStates.OpenObjectFile:
                    display.SetDisplayMode(DevManager.Display.OpenObject);
                    break;
                case CommandsAndStates.MovePointOrLine:
                    // BeginBoundary runs before the mode change. A left press in a fixed
                    // projection then picks the vertex to drag and enters MovingLine.
                    handler.BeginBoundary();
                    state = command;
                    break;
                case CommandsAndStates.MergeSections:
                    handler.MergeSections();
                    display.RepaintAll();
                    break;
                case CommandsAndStates.PromoteToLayer:
                    // PromoteToLayer, PromoteToSection and PromoteToSubsection each call one
                    // handler method on the current selection and repaint. Only the layer case
                    // also repaints the command panel.
                    handler.SetAsLayer();
                    display.Repaint();
                    display.RepaintAll();
                    break;
                case CommandsAndStates.PromoteToSection:
                    handler.SetAsSection();
                    display.RepaintAll();
                    break;
                case CommandsAndStates.PromoteToSubsection:
                    handler.SetAsSection2();
                    display.RepaintAll();
                    break;
                case CommandsAndStates.SaveFile:
                    display.SetDisplayMode(DevManager.Display.SaveFile);
                    break;
                // 3D File > Import: the chosen drawing file is read in as SetGraph reads it.
                case CommandsAndStates.SessionOpen:
                    // The using statement disposes the dialog whether or not a file was chosen.
                    // Cancelling does nothing, and the cast means this path needs display to be a
                    // DevManager.
                    using (OpenFileDialog openDialog = new OpenFileDialog { Filter = "AutoCAD (*.dxf)|*.dxf" })
                        if (openDialog.ShowDialog() == DialogResult.OK)
                            ((DevManager)display).SetGraph(openDialog.FileName, null);
                    break;
                // Display items:
                case CommandsAndStates.ShowAxis:
                    handler.ShowAxis(currentView);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.ZoomAll:
                    // The display performs the zoom itself, then every view is repainted.
                    display.SetDisplayMode(DevManager.Display.ZoomAll);
                    display.RepaintAll();
                    break;
                // Perspective:
                case CommandsAndStates.LookAt:
                    // In this mode left presses pick vertices and show the boundary. A right press
                    // sends LookAtDone through the accept overload.
                    state = command;
                    break;
                case CommandsAndStates.SetRotationCenter:
                    // A left press in this mode sets the rotation centre at the pressed point and
                    // then switches to RotateHorizontal.
                    state = command;
                    break;
                case CommandsAndStates.ShowTop:
                    // These cases set a fixed projection on the current view and request no
                    // repaint here.
                    currentView.SetProjection(Projection.Top);
                    break;
                case CommandsAndStates.ShowRight:
                    currentView.SetProjection(Projection.Right);
                    break;
                case CommandsAndStates.ShowFront:
                    currentView.SetProjection(Projection.Front);
                    break;
                case CommandsAndStates.ShowLeft:
                    currentView.SetProjection(Projection.Left);
                    break;
                case CommandsAndStates.ShowBottom:
                    currentView.SetProjection(Projection.Bottom);
                    break;
                case CommandsAndStates.ShowIsometric:
                    currentView.SetProjection(Projection.Isometric);
                    break;
                case CommandsAndStates.ShowBack:
                    currentView.SetProjection(Projection.Back);
                    break;
                case CommandsAndStates.CopySections:
                    // CopySections only copies and repaints nothing. RestoreSections adds sections
                    // back from the clipboard, so it repaints every view.
                    handler.CopySectionsToClipboard();
                    break;
                case CommandsAndStates.RestoreSections:
                    handler.RestoreSectionsFromClipboard();
                    display.RepaintAll();
                    break;
                case CommandsAndStates.RotateObject:
                    state = command;
                    break;
                case CommandsAndStates.OpenTextureFile:
                    display.SetDisplayMode(DevManager.Display.OpenTextureFile);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.ZoomSelection:
                    // Only the current view is zoomed and repainted.
                    handler.ZoomSelection(currentView);
                    display.Repaint(currentView);
                    break;
                case CommandsAndStates.ValidateSections:
                    handler.ValidateSections(true);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.DetachSelected:
                    handler.DetachSelected();
                    display.RepaintAll();
                    break;
                case CommandsAndStates.DoLayout:
                // These commands are listed so they avoid the "not handled" log. They still reach
                // ShowCommand. Escape and the L shortcut send two of them.
                case CommandsAndStates.ToggleLighting:
                case CommandsAndStates.CancelCurrentCommand:
                    break;
                default:
                    logger.Info("    This command is not handled.");
                    break;
            }
            // Runs for every command that passes the disabled check and is not handled by a
            // MiningTool. It shows the command that was given, not the state that results from it.
            display.ShowCommand(command);
        }
        /**********************************************************************/
        // Perform command via menu list
        /**********************************************************************/
        public void ActionPerformed(
            CommandsAndStates command, int selected)
        {
            // selected is a menu index or a signed amount. Its meaning depends on the command: a
            // visibility item, a zoom multiple, a route, a projection or sample model number, or a
            // surface profile.
            switch (command)
            {
                case CommandsAndStates.SetViewGraphics:
                    // Toggles the view graphics item numbered by selected. The A and G shortcuts
                    // pass 0 and 2.
                    handler.ToggleVisibility(currentView, selected);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.DiscreteZoom:
                    // The zoom is selected times 0.1 and no position is passed (null), unlike the
                    // mouse zoom. The X shortcut passes -1, giving -0.1, and Z passes +1, giving
                    // +0.1.
                    handler.ZoomBy(currentView, null, selected * ZoomDiscreteIncrements);
                    display.Repaint(currentView);
                    break;
                case CommandsAndStates.RouteSelect:
                    // The same route index is shown or hidden according to the flag: true for
                    // RouteSelect, false for RouteUnselect.
                    handler.ShowBoundary(selected, true);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.RouteUnselect:
                    handler.ShowBoundary(selected, false);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.InsertObject:
                    // A negative index leaves no active mode (None), but BeginInsertStation is
                    // still called with that index. The default appearance is reset to Default in
                    // both cases.
                    if (selected < 0)
                        state = CommandsAndStates.None;
                    else
                        state = command;
                    handler.BeginInsertStation(selected);
                    handler.SetDefaultSectionAppearance(SectionProfileTypeEnum.Section, SectionProfileEnum.Default);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.ResizeObject:
                    // Resizes by the signed step. The keypad Add and Subtract shortcuts pass +1
                    // and -1.
                    handler.ResizeBy(selected);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.SetViewProjection:
                    // The index is cast straight to Projection, so its meaning follows that enum's
                    // values. Keys 1 to 4 pass 0 to 3, and SetProjectionFromMenu passes the menu
                    // item index.
                    currentView.SetProjection((Projection)selected);
                    break;
                case CommandsAndStates.LoadSampleGraph:
                    handler.LoadSampleGraph((DrawingModel)selected);
                    display.SetDisplayMode(DevManager.Display.ContentChanged);
                    break;
                case CommandsAndStates.SelectStartpoint:
                    handler.ShowBoundary(selected);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.SetDesignerSurface:
                    // Recorded so that SectionCompleted and CancelInsertStation can put this
                    // profile back after NewSection or InsertObject have forced Default.
                    restoredProfile = (SectionProfileEnum)selected;
                    handler.SetDefaultSectionAppearance(SectionProfileTypeEnum.Section, (SectionProfileEnum)selected);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.SetDevelopedSurface:
                    // The developed and undeveloped profiles apply without a repaint, unlike the
                    // designer and alternative ones.
                    handler.SetDefaultSectionAppearance(SectionProfileTypeEnum.Developed, (SectionProfileEnum)selected);
                    break;
                case CommandsAndStates.SetUndevelopedSurface:
                    handler.SetDefaultSectionAppearance(SectionProfileTypeEnum.Undeveloped, (SectionProfileEnum)selected);
                    break;
                case CommandsAndStates.SetAlternativeSurface:
                    // Recorded in restoredProfile2 in the same way as the designer profile, and
                    // repaints every view.
                    restoredProfile2 = (SectionProfileEnum)selected;
                    handler.SetDefaultSectionAppearance(SectionProfileTypeEnum.Alternative, (SectionProfileEnum)selected);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.SelectDrawingFragment:
                    handler.SelectAttachFragments(selected);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.SelectDrawingGaps:
                    handler.ShowDrawingGaps(selected);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.OpenFileFromList:
                    // Listed so it is not logged as unhandled. ButtonPressed returns right after
                    // sending this command.
                    break;
                default:
                    logger.Info("    This command is not handled.");
                    break;
            }
            // Runs for every call of this overload, handled or not.
            display.ShowCommand(command);
        }

        /**********************************************************************/
        // Perform command via button
        /**********************************************************************/
        public void ActionPerformed(
            CommandsAndStates command, bool accept)
        {
            // accept means confirm or cancel for the completion commands, on or off for the
            // display switches, and start or stop for AnimateDevelopment.
            switch (command)
            {
                case CommandsAndStates.SectionCompleted:
                    // Restores the saved mode before EndSection and unblocks the selection
                    // commands. The default appearance goes back to the profile last chosen
                    // through SetDesignerSurface.
                    state = returnState;
                    Enable(InstructionSet.NoCommandDialog, true);
                    handler.EndSection(accept);
                    display.SetDisplayMode(DevManager.Display.CloseNewSection);
                    handler.SetDefaultSectionAppearance(SectionProfileTypeEnum.Section, restoredProfile);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.FillToEndOfLine:
                    // Sets the fill endpoint from the flag, then shows the boundary again so the
                    // change is visible.
                    handler.SetFillEndpoint(accept);
                    handler.ShowBoundary();
                    display.Repaint();
                    display.RepaintAll();
                    break;
                case CommandsAndStates.SnapToLine:
                    // Turning snapping on starts it for the current view, and the false second
                    // argument selects lines rather than sections. Turning it off ends snapping on
                    // the current view, and from then on UpdateSnapMarker does nothing.
                    trackMovement = accept;
                    if (trackMovement)
                        handler.BeginSnap(currentView, false);
                    else
                        handler.EndSnap(currentView);
                    break;
                case CommandsAndStates.SnapToSection:
                    trackMovement = accept;
                    if (trackMovement)
                        handler.BeginSnap(currentView, true);
                    else
                        handler.EndSnap(currentView);
                    break;
                case CommandsAndStates.SwitchDirection:
                case CommandsAndStates.ShowDevelopmentDirection:
                    // SwitchDirection and ShowDevelopmentDirection share this path. The flag is
                    // stored in the settings as a bool, while Background below is stored as a
                    // string, so anything reading these keys must expect those types.
                    developer.ShowDirection(currentView, accept);
                    display.RepaintAll();
                    SettingsRepository.Write(SettingsKeyNames.GraphicSettings, "ShowDirection", accept);
                    break;
                case CommandsAndStates.ShowAxisBorder:
                case CommandsAndStates.ShowAxis:
                    // ShowAxisBorder and ShowAxis share the flag overload of ShowAxis. The
                    // keyboard overload calls ShowAxis without a flag.
                    handler.ShowAxis(currentView, accept);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.ShowGrid:
                    handler.ShowGrid(currentView, accept);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.Toggle3DBackground:
                case CommandsAndStates.WhiteBackground:
                    // true gives a white background and false a black one. The W and B shortcuts
                    // pass true and false.
                    if (accept)
                        display.SetDisplayMode(
                            DevManager.Display.WhiteBackground);
                    else
                        display.SetDisplayMode(
                            DevManager.Display.BlackBackground);
                    SettingsRepository.Write(SettingsKeyNames.GraphicSettings, "Background", accept.ToString());
                    break;
                case CommandsAndStates.UsingAlternatePathList:
                    // After changing the path list the boundary is shown again, so the route is
                    // redrawn with the new list.
                    handler.SetAlternatePathList(accept);
                    handler.ShowBoundary();
                    display.Repaint();
                    display.RepaintAll();
                    break;
                case CommandsAndStates.MoveObjectOrSection:
                    // false enters the pick mode and starts a move without committing anything.
                    // true is sent by MousePressed after SelectForMove and only switches the
                    // display to MoveObject, leaving state unchanged.
                    if (!accept)
                    {
                        state = command;
                        handler.BeginMove(false);
                        display.RepaintAll();
                    }
                    else
                    {
                        display.SetDisplayMode(DevManager.Display.MoveObject);
                        display.RepaintAll();
                    }
                    break;
                case CommandsAndStates.MoveObject:
                    // All three move completions return to MoveObjectOrSection, so the next left
                    // press picks the next item. accept tells the handler to keep or discard the
                    // move.
                    state = CommandsAndStates.MoveObjectOrSection;
                    handler.EndMoveStation(accept);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.MoveSection:
                    state = CommandsAndStates.MoveObjectOrSection;
                    handler.EndMoveSection(accept);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.MoveImageObject:
                    state = CommandsAndStates.MoveObjectOrSection;
                    handler.EndMoveImage(accept);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.LineCompleted:
                    // Returns to DrawLines so the next left press starts a new line. EndLine keeps
                    // the line on true and discards it on false, then the coordinates are
                    // refreshed.
                    state = CommandsAndStates.DrawLines;
                    handler.EndLine(accept);
                    ActionPerformed(CommandsAndStates.LineCoordinatesModified);
                    break;
                case CommandsAndStates.PolylineCompleted:
                    // true finishes the polyline and returns to DrawPolyline, ready for a new one.
                    // false adds the segment and continues, so the mode stays DrawingPolyline.
                    if (accept)
                    {
                        state = CommandsAndStates.DrawPolyline;
                        resumeState = state;
                        handler.EndPolyLine();
                        display.ShowCommand(state);
                    }
                    else
                    {
                        handler.FollowPolyLine();
                    }
                    ActionPerformed(CommandsAndStates.LineCoordinatesModified);
                    break;
                case CommandsAndStates.Delete:
                    // A refusal does nothing. A confirmation removes the selected objects, calls
                    // ShowGrid on the current view, and repaints.
                    if (!accept)
                        break;
                    handler.RemoveObjects();
                    handler.ShowGrid(currentView);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.AnimateDevelopment:
                    if (accept)
                        simulator.Start();
                    else
                        simulator.Stop();
                    break;
                case CommandsAndStates.CloseManualAttachment:
                    // Restores the mode saved by OpenManualAttachment, unblocks the selection
                    // commands, then ends the attachment with the flag and closes the panel.
                    state = returnState;
                    Enable(InstructionSet.NoCommandDialog, true);
                    handler.EndAttach(accept);
                    display.SetDisplayMode(DevManager.Display.CloseAttach);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.UpdateUserInterface:
                    // true also repaints the command panel. Every view is repainted in both cases.
                    if (accept)
                        display.Repaint();
                    display.RepaintAll();
                    break;
                case CommandsAndStates.DoneMovingPointOrLine:
                    // Returns to MovePointOrLine so another vertex can be picked. EndMoveLine
                    // keeps the move on true and reverts it on false.
                    state = CommandsAndStates.MovePointOrLine;
                    handler.EndMoveLine(accept);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.SelectStartpoint:
                    // true picks startpoints directly with the mouse. false goes back to
                    // SetStartpoint. Either choice becomes the resume target.
                    if (accept)
                        state = command;
                    else
                        state = CommandsAndStates.SetStartpoint;
                    resumeState = state;
                    break;
                case CommandsAndStates.StartpointDone:
                    // Restores the saved mode and unblocks the selection commands. On true the
                    // developer sets the startpoint, on false the handler cancels the boundary.
                    // The startpoint panel then closes.
                    state = returnState;
                    Enable(InstructionSet.NoCommandDialog, true);
                    if (accept)
                        developer.SetStartpoint(true, true);
                    else
                        handler.CancelBoundary();
                    display.SetDisplayMode(
                        DevManager.Display.CloseStartpoint);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.ShowHideSectionsAndObjects:
                    handler.SetVisible(accept);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.SelectAreaSensitivity:
                    handler.SetSelectAreaSensitivity(accept);
                    break;
                case CommandsAndStates.OpenManualAttachment:
                    // false runs the command normally. true runs it with the static
                    // Coordinate.Tolerance set to -1.0, so anything reading the tolerance during
                    // BeginAttach sees that value. The previous value is put back after the call
                    // returns.
                    if (!accept)
                    {
                        ActionPerformed(command);
                        break;
                    }
                    double tol = Coordinate.Tolerance;
                    Coordinate.Tolerance = -1.0;
                    ActionPerformed(command);
                    Coordinate.Tolerance = tol;
                    break;
                case CommandsAndStates.ShowImages:
                    // Shows or hides images according to the flag, and always passes false as the
                    // second argument.
                    handler.ShowImages(accept, false);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.ResetSegmentIndex:
                    display.RepaintAll();
                    break;
                case CommandsAndStates.SetDrawingMethod:
                    ((DevManager)display).GetFrame().DrawUsingTexture = accept;
                    display.RepaintAll();
                    break;
                case CommandsAndStates.ShowSegmentStates:
                    ((DevManager)display).GetFrame().ShowSegmentStates = accept;
                    display.RepaintAll();
                    break;
                case CommandsAndStates.ValidateSections:
                    handler.ValidateSections(accept);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.DoneInsertPoint:
                    // Closes the insert-point panel: restores returnState and unblocks the
                    // selection commands. The flag is not used in this case.
                    state = returnState;
                    Enable(InstructionSet.NoCommandDialog, true);
                    display.SetDisplayMode(DevManager.Display.CloseInsertPoint);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.LookAtDone:
                    break;
                default:
                    logger.Info("    This command is not handled.");
                    break;
            }
            // As in the other overloads, the command given is shown whether or not a case handled
            // it.
            display.ShowCommand(command);
        }

        #endregion
        #region MouseListener Members

        /// <summary>
        /// Responds to a mouse entering the panel space.
        /// </summary>
        /// <param name="sender">what panel the mouse has entered</param>
        /// <param name="e">details</param>
        public override void MouseEntered(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Responds to a mouse exiting the panel space.
        /// </summary>
        /// <param name="sender">what panel the mouse has exited</param>
        /// <param name="e">details</param>
        public override void MouseExited(object sender, EventArgs e)
        {
            // Reacts to the pointer leaving a panel. Snap-marker modes hide their marker, and line
            // drawing in a fixed projection scrolls the panel. The casts of sender to ViewPanel
            // throw InvalidCastException for any other sender.
            switch (state)
            {
                case CommandsAndStates.DefineSection:
                    // The same two conditions that UpdateSnapMarker checks, but the snap is ended
                    // directly. A panel that is not the current one, or snapping switched off,
                    // leaves everything unchanged.
                    if (!trackMovement || (ViewPanel)sender != currentView)
                        break;
                    handler.EndSnap(currentView);
                    display.Repaint(currentView);
                    break;
                case CommandsAndStates.InsertObject:
                    if (!trackMovement || (ViewPanel)sender != currentView)
                        break;
                    handler.EndSnap(currentView);
                    display.Repaint(currentView);
                    break;
                case CommandsAndStates.DrawLines:
                    // These four modes hide the snap marker through UpdateSnapMarker. It returns
                    // early unless snapping is on and the event came from the current view.
                    UpdateSnapMarker(false, (ViewPanel)sender);
                    break;
                case CommandsAndStates.DrawPolyline:
                    UpdateSnapMarker(false, (ViewPanel)sender);
                    break;
                case CommandsAndStates.SelectStartpoint:
                    UpdateSnapMarker(false, (ViewPanel)sender);
                    break;
                case CommandsAndStates.MovePointOrLine:
                    UpdateSnapMarker(false, (ViewPanel)sender);
                    break;
                case CommandsAndStates.DrawingLine:
                    // sender is compared by reference without a cast. Scrolling happens only while
                    // a line or polyline is being drawn in the current panel and that panel has a
                    // fixed projection.
                    if (sender != currentView || !currentView.IsFixedProjection())
                        break;
                    handler.ScrollPanel(currentView);
                    break;
                case CommandsAndStates.DrawingPolyline:
                    if (sender != currentView || !currentView.IsFixedProjection())
                        break;
                    handler.ScrollPanel(currentView);
                    break;
            }
        }

        /// <summary>
        /// Responds to a mouse button press.
        /// </summary>
        /// <param name="sender">what panel the mouse was pressed on.</param>
        /// <param name="e">details</param>
        public override void MousePressed(object sender, MouseEventArgs e)
        {            
            // The pressed panel becomes current before anything else, so every later use of
            // currentView in this and the following handlers refers to it. pos is that panel's
            // window position of the press.
            SetCurrent((ViewPanel)sender);
            int[] pos = currentView.GetWinPosition(
                e.X, e.Y);
            // Before the switch, state is saved and RotateHorizontal is requested, so the switch
            // below sees RotateHorizontal and moves straight to RotatePending. A single middle
            // press therefore both enters rotation and begins it. If RotateHorizontal is disabled,
            // state does not change and the old mode handles the press.
            if (e.Button == MouseButtons.Middle)
            {
                restoredState = state;
                // Middle mouse button starts rotating the view
                ActionPerformed(CommandsAndStates.RotateHorizontal);
            }
            // In general an idle mode starts an action on a left press, and an in-progress mode
            // cancels on a right press. Some modes instead commit on a second press. Buttons with
            // no case are ignored.
            switch (state)
            {
                // Single clicks:
                case CommandsAndStates.DefineSection:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // A left press adds the vertex under the pointer and redraws the
                            // boundary. A right press accepts the selection, just as Return does.
                            handler.SelectVertex(currentView, pos);
                            handler.ShowBoundary();
                            display.RepaintAll();
                            break;
                        case MouseButtons.Right:
                            ActionPerformed(CommandsAndStates.AcceptCurrentSelection);
                            break;
                    }
                    break;
                case CommandsAndStates.DrawLines:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // Lines can only be started in a fixed projection. In other
                            // projections the press is ignored without a message, unlike
                            // DrawPolyline.
                            if (!currentView.IsFixedProjection())
                                break;
                            state = CommandsAndStates.DrawingLine;
                            handler.BeginLine(currentView, pos);
                            display.SetDisplayMode(DevManager.Display.PositionChanged);
                            display.Repaint();
                            break;
                    }
                    break;
                case CommandsAndStates.SelectSection:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // Selects the section under the pointer with both flags false. The
                            // same call is used when choosing a section to append.
                            handler.SelectSection(currentView, pos, false, false);
                            display.RepaintAll();
                            break;
                    }
                    break;
                case CommandsAndStates.SelectPointOrLine:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // The area starts at the press. Moves follow it, a left release
                            // commits it and a right press cancels it. ShowCommand keeps the idle
                            // selection command shown while the area is dragged.
                            state = CommandsAndStates.AreaSelectingPoints;
                            handler.BeginSelectArea(currentView, pos);
                            display.ShowCommand(CommandsAndStates.SelectPointOrLine);
                            display.RepaintAll();
                            break;
                        case MouseButtons.Right:
                            // Opens popup menu number 3 at the pixel position of the event rather
                            // than the converted pos.
                            display.ShowPopupMenu(currentView,
                                new Point(e.X, e.Y), 3);
                            break;
                    }
                    break;
                case CommandsAndStates.RotateHorizontal:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                        case MouseButtons.Middle:
                            // The rotation waits in RotatePending until MouseMoved sees real
                            // movement, so a click without movement never changes the projection.
                            // PushMatrix is paired with the PopMatrix that the right-press cancel
                            // in Rotating performs.
                            state = CommandsAndStates.RotatePending;
                            handler.PushMatrix(currentView, pos);
                            break;
                    }
                    break;
                case CommandsAndStates.Translate:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // Starts a drag. Moves translate the view, a left release ends the
                            // drag and a right press restores the view with PopMatrix.
                            state = CommandsAndStates.Translating;
                            handler.PushMatrix(currentView, pos);
                            break;
                    }
                    break;
                case CommandsAndStates.DrawPolyline:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // resumeState becomes DrawingPolyline, so a middle-button rotation
                            // during drawing comes back to the polyline in progress. Outside a
                            // fixed projection the display shows ActionDenied.
                            if (currentView.IsFixedProjection())
                            {
                                state = CommandsAndStates.DrawingPolyline;
                                resumeState = state;
                                handler.BeginLine(currentView, pos);
                                display.SetDisplayMode(DevManager.Display.PositionChanged);
                                display.Repaint();
                            }
                            else
                            {
                                display.SetDisplayMode(DevManager.Display.ActionDenied);
                            }
                            break;
                    }
                    break;
                case CommandsAndStates.DiscreteZoom:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // Zooms about the pressed point: +0.1 for the left button and -0.1 for
                            // the right. The mode stays DiscreteZoom for further clicks.
                            handler.ZoomBy(currentView, pos, ZoomDiscreteIncrements);
                            display.Repaint(currentView);
                            break;
                        case MouseButtons.Right:
                            handler.ZoomBy(currentView, pos, -0.1f);
                            display.Repaint(currentView);
                            break;
                    }
                    break;
                case CommandsAndStates.SelectObject:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // Selects the station under the pointer and repaints. The mode stays
                            // SelectObject.
                            handler.SelectStation(currentView, pos);
                            display.RepaintAll();
                            break;
                    }
                    break;
                case CommandsAndStates.InsertObject:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // Each left press places a vertex and follows the insertion. Control
                            // held alone (an exact match, so Ctrl+Shift does not count) also
                            // switches the display to TestingNewFunctionality. A right press
                            // finishes through DoneInsertingObject.
                            handler.SelectVertex(currentView, pos);
                            handler.FollowInsertStation();
                            handler.ShowBoundary();
                            if (Control.ModifierKeys == Keys.Control)
                                display.SetDisplayMode(DevManager.Display.TestingNewFunctionality);
                            display.RepaintAll();
                            display.Repaint();
                            break;
                        case MouseButtons.Right:
                            ActionPerformed(CommandsAndStates.DoneInsertingObject);
                            break;
                    }
                    break;
                case CommandsAndStates.RotateVertical:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // Pushes the view matrix and begins a plane rotation. A right press
                            // undoes it with PopMatrix and EndRotation, and a left release keeps
                            // it.
                            state = CommandsAndStates.RotatingPlane;
                            handler.PushMatrix(currentView, pos);
                            handler.BeginRotation(currentView, pos);
                            break;
                    }
                    break;
                case CommandsAndStates.ContinuousZoom:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // Begins a continuous zoom. Moves follow it, a left release keeps it
                            // and a right press ends it with EndZoom(false).
                            state = CommandsAndStates.Zooming;
                            handler.BeginZoom(currentView, pos);
                            break;
                    }
                    break;
                case CommandsAndStates.ZoomByFrame:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // A left press starts the zoom frame and the left release decides
                            // whether to apply it. A right press zooms out by 0.1 about the point
                            // without changing mode.
                            state = CommandsAndStates.ZoomingFrame;
                            handler.BeginZoomFrame(currentView, pos);
                            break;
                        case MouseButtons.Right:
                            handler.ZoomBy(currentView, pos, -0.1f);
                            display.Repaint(currentView);
                            break;
                    }
                    break;
                case CommandsAndStates.SelectSectionToAppend:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // Left presses choose the section to extend. A right press switches to
                            // DefineSection, starts the section in append mode with
                            // BeginSection(true), and makes DefineSection the resume target.
                            handler.SelectSection(currentView, pos, false, false);
                            display.RepaintAll();
                            break;
                        case MouseButtons.Right:
                            state = CommandsAndStates.DefineSection;
                            resumeState = state;
                            handler.BeginSection(true);
                            handler.ShowBoundary();
                            display.Repaint();
                            display.RepaintAll();
                            break;
                    }
                    break;
                case CommandsAndStates.SelectSectionOrObject:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // Same area pattern as point selection, but at section level, with
                            // popup menu 1 on a right press.
                            state = CommandsAndStates.AreaSelectingSections;
                            handler.BeginSelectArea(currentView, pos);
                            display.ShowCommand(CommandsAndStates.SelectSectionOrObject);
                            display.RepaintAll();
                            break;
                        case MouseButtons.Right:
                            display.ShowPopupMenu(currentView,
                                new Point(e.X, e.Y), 1);
                            break;
                    }
                    break;
                case CommandsAndStates.SelectStartpoint:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // Selects the boundary at the pressed point and repaints both the
                            // command panel and the views. The mode stays SelectStartpoint.
                            handler.SelectBoundary(currentView, pos);
                            display.Repaint();
                            display.RepaintAll();
                            break;
                    }
                    break;
                case CommandsAndStates.CentreOnPoint:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // Recentres the current view on the pressed point. Only that view is
                            // repainted.
                            handler.Centre(currentView, pos);
                            display.Repaint(currentView);
                            break;
                    }
                    break;
                case CommandsAndStates.MoveObjectOrSection:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // In a fixed projection the press position is kept as the move anchor.
                            // In either case the accept overload then switches the display to
                            // MoveObject while state stays MoveObjectOrSection.
                            if (currentView.IsFixedProjection())
                            {
                                handler.SelectForMove(currentView, pos, true);
                                mousePos = pos;
                            }
                            else
                            {
                                handler.SelectForMove(currentView, pos, false);
                            }
                            ActionPerformed(CommandsAndStates.MoveObjectOrSection, true);
                            break;
                    }
                    break;
                case CommandsAndStates.SelectPartialSection:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // Same area pattern at element level, with popup menu 2 on a right
                            // press.
                            state = CommandsAndStates.AreaSelectingPartial;
                            handler.BeginSelectArea(currentView, pos);
                            display.ShowCommand(CommandsAndStates.SelectPartialSection);
                            display.RepaintAll();
                            break;
                        case MouseButtons.Right:
                            display.ShowPopupMenu(currentView,
                                new Point(e.X, e.Y), 2);
                            break;
                    }
                    break;
                case CommandsAndStates.MovePointOrLine:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // Detailed sectioning is switched off only around SelectVertex and
                            // switched back on before BeginMoveLine, so the pick uses the coarser
                            // rule and the move does not. The snap marker is then hidden at the
                            // press point.
                            if (currentView.IsFixedProjection())
                            {
                                state = CommandsAndStates.MovingLine;
                                handler.AllowDetailedSectioning(false);
                                handler.SelectVertex(currentView, pos);
                                handler.AllowDetailedSectioning(true);
                                handler.BeginMoveLine();
                                UpdateSnapMarker(false, currentView, pos);
                                display.RepaintAll();
                            }
                            else
                            {
                                display.SetDisplayMode(DevManager.Display.ActionDenied);
                            }
                            break;
                    }
                    break;
                case CommandsAndStates.LookAt:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // Left presses pick vertices and show the boundary. A right press
                            // sends LookAtDone through the accept overload.
                            handler.SelectVertex(currentView, pos);
                            handler.ShowBoundary();
                            display.RepaintAll();
                            break;
                        case MouseButtons.Right:
                            ActionPerformed(CommandsAndStates.LookAtDone, true);
                            break;
                    }
                    break;
                case CommandsAndStates.SetRotationCenter:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // Sets the rotation centre from pos[X] and pos[Y], repaints the view,
                            // then enters RotateHorizontal so the next left drag rotates around
                            // that centre.
                            currentView.SetRotCenter(pos[X], pos[Y]);
                            display.Repaint(currentView);
                            ActionPerformed(CommandsAndStates.RotateHorizontal);
                            break;
                        case MouseButtons.Right:
                            display.ShowPopupMenu(currentView,
                                new Point(e.X, e.Y), 4);
                            break;
                    }
                    break;
                case CommandsAndStates.SelectStation:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // Same area pattern at station level, with popup menu 5 on a right
                            // press.
                            state = CommandsAndStates.AreaSelectingStations;
                            handler.BeginSelectArea(currentView, pos);
                            display.ShowCommand(CommandsAndStates.SelectStation);
                            display.RepaintAll();
                            break;
                        case MouseButtons.Right:
                            display.ShowPopupMenu(currentView,
                                new Point(e.X, e.Y), 5);
                            break;
                    }
                    break;
                case CommandsAndStates.RotatePending:
                    switch (e.Button)
                    {
                        case MouseButtons.Right:
                            // A right press while the rotation is still pending returns to
                            // RotateHorizontal with no PopMatrix, because no FollowRotate has run
                            // yet.
                            state = CommandsAndStates.RotateHorizontal;
                            break;
                    }
                    break;
                case CommandsAndStates.Rotating:
                    switch (e.Button)
                    {
                        case MouseButtons.Right:
                            // A right press during a rotation discards it: PopMatrix restores the
                            // view that was pushed at the press, and the mode returns to
                            // RotateHorizontal.
                            state = CommandsAndStates.RotateHorizontal;
                            handler.PopMatrix(currentView);
                            display.Repaint(currentView);
                            break;
                    }
                    break;
                case CommandsAndStates.RotatingPlane:
                    switch (e.Button)
                    {
                        case MouseButtons.Right:
                            // Cancels a plane rotation: the view is popped before EndRotation
                            // runs, and the mode returns to RotateVertical.
                            state = CommandsAndStates.RotateVertical;
                            handler.PopMatrix(currentView);
                            handler.EndRotation(currentView);
                            display.Repaint(currentView);
                            break;
                    }
                    break;
                case CommandsAndStates.Translating:
                    switch (e.Button)
                    {
                        case MouseButtons.Right:
                            // Cancels a translation by popping the matrix that was pushed at the
                            // press.
                            state = CommandsAndStates.Translate;
                            handler.PopMatrix(currentView);
                            display.Repaint(currentView);
                            break;
                    }
                    break;
                case CommandsAndStates.Zooming:
                    switch (e.Button)
                    {
                        case MouseButtons.Right:
                            // Cancels the zoom with EndZoom(false) and returns to ContinuousZoom.
                            state = CommandsAndStates.ContinuousZoom;
                            handler.EndZoom(currentView, false);
                            display.Repaint(currentView);
                            break;
                    }
                    break;
                case CommandsAndStates.ZoomingFrame:
                    switch (e.Button)
                    {
                        case MouseButtons.Right:
                            // Cancels the frame zoom with EndZoomFrame(false) and returns to
                            // ZoomByFrame.
                            state = CommandsAndStates.ZoomByFrame;
                            handler.EndZoomFrame(currentView, false);
                            display.Repaint(currentView);
                            break;
                    }
                    break;
                case CommandsAndStates.InsertPoint:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // Each left press places a vertex. A right press finishes through
                            // DoneInsertPoint, which leaves the mode unchanged until the flag
                            // overload closes the panel.
                            handler.SelectVertex(currentView, pos);
                            display.RepaintAll();
                            display.Repaint();
                            break;
                        case MouseButtons.Right:
                            ActionPerformed(CommandsAndStates.DoneInsertPoint);
                            break;
                    }
                    break;
                case CommandsAndStates.MovingStation:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // A second press ends a station move: left accepts and right rejects,
                            // and both return to MoveObjectOrSection. The MovingSection and
                            // MovingImage cases below follow the same rule.
                            ActionPerformed(CommandsAndStates.MoveObject, true);
                            break;
                        case MouseButtons.Right:
                            ActionPerformed(CommandsAndStates.MoveObject, false);
                            break;
                    }
                    break;
                case CommandsAndStates.MovingSection:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            ActionPerformed(CommandsAndStates.MoveSection, true);
                            break;
                        case MouseButtons.Right:
                            ActionPerformed(CommandsAndStates.MoveSection, false);
                            break;
                    }
                    break;
                case CommandsAndStates.MovingImage:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            ActionPerformed(CommandsAndStates.MoveImageObject, true);
                            break;
                        case MouseButtons.Right:
                            ActionPerformed(CommandsAndStates.MoveImageObject, false);
                            break;
                    }
                    break;
                case CommandsAndStates.DrawingLine:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // mousePos still holds the press that started the line. A second press
                            // at the same pixel discards the line and a press elsewhere keeps it.
                            // For example, a start at (100,50) and a second press at (100,50) give
                            // HasMoved false, so the line is dropped.
                            if (HasMoved(pos))
                                ActionPerformed(CommandsAndStates.LineCompleted, true);
                            else
                                ActionPerformed(CommandsAndStates.LineCompleted, false);
                            display.SetDisplayMode(DevManager.Display.PositionChanged);
                            break;
                        case MouseButtons.Right:
                            // A right press always discards the line in progress and returns to
                            // DrawLines.
                            ActionPerformed(CommandsAndStates.LineCompleted, false);
                            display.SetDisplayMode(DevManager.Display.PositionChanged);
                            break;
                    }
                    break;
                case CommandsAndStates.DrawingPolyline:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // A press at a new point adds a segment and continues. A press on the
                            // same pixel as the previous press ends the polyline and returns to
                            // DrawPolyline. A right press below ends it the same way.
                            if (HasMoved(pos))
                            {
                                handler.FollowPolyLine();
                            }
                            else
                            {
                                state = CommandsAndStates.DrawPolyline;
                                resumeState = state;
                                handler.EndPolyLine();
                                display.ShowCommand(state);
                                display.SetDisplayMode(DevManager.Display.PositionChanged);
                            }
                            ActionPerformed(CommandsAndStates.LineCoordinatesModified);
                            break;
                        case MouseButtons.Right:
                            state = CommandsAndStates.DrawPolyline;
                            resumeState = state;
                            handler.EndPolyLine();
                            display.ShowCommand(state);
                            display.SetDisplayMode(DevManager.Display.PositionChanged);
                            ActionPerformed(CommandsAndStates.LineCoordinatesModified);
                            break;
                    }
                    break;
                case CommandsAndStates.MovingLine:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // Keeps the move only if the pointer moved since the press that
                            // started it. A right press always reverts it.
                            ActionPerformed(CommandsAndStates.DoneMovingPointOrLine, HasMoved(pos));
                            break;
                        case MouseButtons.Right:
                            ActionPerformed(CommandsAndStates.DoneMovingPointOrLine, false);
                            break;
                    }
                    break;
                case CommandsAndStates.AreaSelectingStations:
                    switch (e.Button)
                    {
                        case MouseButtons.Right:
                            // A right press during any area selection cancels it, because
                            // EndSelectArea gets false as its commit flag. The idle selection mode
                            // of the same level is restored. The next three cases do the same at
                            // their own levels.
                            state = CommandsAndStates.SelectStation;
                            handler.EndSelectArea(currentView, false, SelectionLevel.Station, false);
                            display.Repaint(currentView);
                            break;
                    }
                    break;
                case CommandsAndStates.AreaSelectingPoints:
                    switch (e.Button)
                    {
                        case MouseButtons.Right:
                            state = CommandsAndStates.SelectPointOrLine;
                            handler.EndSelectArea(currentView, false, SelectionLevel.Point, false);
                            display.Repaint(currentView);
                            break;
                    }
                    break;
                case CommandsAndStates.AreaSelectingPartial:
                    switch (e.Button)
                    {
                        case MouseButtons.Right:
                            state = CommandsAndStates.SelectPartialSection;
                            handler.EndSelectArea(currentView, false, SelectionLevel.SectionElement, false);
                            display.Repaint(currentView);
                            break;
                    }
                    break;
                case CommandsAndStates.AreaSelectingSections:
                    switch (e.Button)
                    {
                        case MouseButtons.Right:
                            state = CommandsAndStates.SelectSectionOrObject;
                            handler.EndSelectArea(currentView, false, SelectionLevel.Section, false);
                            display.Repaint(currentView);
                            break;
                    }
                    break;
                case CommandsAndStates.RotateObject:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // Starts an object rotation. A left release or right press returns to
                            // RotateObject. No handler call ends the rotation in either case.
                            state = CommandsAndStates.RotatingObject;
                            handler.BeginRotateObject(currentView, pos);
                            break;
                    }
                    break;
                case CommandsAndStates.RotatingObject:
                    switch (e.Button)
                    {
                        case MouseButtons.Right:
                            state = CommandsAndStates.RotateObject;
                            display.RepaintAll();
                            break;
                    }
                    break;
            }
            // Stored after the switch, so HasMoved inside the switch compared against the previous
            // press. The next MouseMoved or MouseReleased then compares against this press.
            mousePos = pos;
        }

        /// <summary>
        /// Responds to a mouse over the panel drag.
        /// </summary>
        /// <param name="sender">the panel the mouse was dragged over.</param>
        /// <param name="e">details</param>
        public override void MouseMoved(object sender, MouseEventArgs e)
        {
            // The position is converted with currentView rather than sender, so a move over
            // another panel is read in the current panel's coordinates. Several cases then reject
            // such moves by comparing sender with currentView.
            int[] pos = currentView.GetWinPosition(e.X, e.Y);
            switch (state)
            {
                case CommandsAndStates.DefineSection:
                    // These snap-aware modes update the marker at the pointer position.
                    // UpdateSnapMarker ignores the move unless snapping is on and the pointer is
                    // over the current view.
                    UpdateSnapMarker(true, (ViewPanel)sender, pos);
                    break;
                case CommandsAndStates.DrawLines:
                    UpdateSnapMarker(true, (ViewPanel)sender, pos);
                    break;
                case CommandsAndStates.DrawPolyline:
                    UpdateSnapMarker(true, (ViewPanel)sender, pos);
                    break;
                case CommandsAndStates.InsertObject:
                    UpdateSnapMarker(true, (ViewPanel)sender, pos);
                    break;
                case CommandsAndStates.RotatePending:
                case CommandsAndStates.Rotating:
                    // The first move that differs from the press pixel turns RotatePending into
                    // Rotating. Unless Shift alone is held with the middle button down, the
                    // projection is then released from any fixed view. A move event at the press
                    // pixel keeps the rotation pending.
                    if (state == CommandsAndStates.RotatePending)
                    {
                        if (!HasMoved(pos))
                            break;
                        state = CommandsAndStates.Rotating;
                        if (!(Control.ModifierKeys == Keys.Shift &&
                            (Control.MouseButtons & MouseButtons.Middle) != 0))
                        {
                            currentView.SetProjection(Projection.NotFixed, false);
                        }
                    }
                    // While Shift alone is held with the middle button down, the drag translates
                    // instead of rotating. KeyPressed pushed the matrix for this when Shift went
                    // down.
                    if (Control.ModifierKeys == Keys.Shift &&
                        (Control.MouseButtons & MouseButtons.Middle) != 0)
                    {
                        // Follow translate view
                        handler.FollowTranslate(currentView, pos);
                    } else
                    {
                        // Follow rotate view
                        handler.FollowRotate(currentView, pos);
                    }
                    display.Repaint(currentView);
                    break;
                case CommandsAndStates.RotatingPlane:
                    // Each of the following drag modes calls the matching Follow method with the
                    // new position. The move modes repaint every view, while the zoom, rotate and
                    // translate modes repaint only the current one.
                    handler.FollowRotatePlane(currentView, pos);
                    display.Repaint(currentView);
                    break;
                case CommandsAndStates.Translating:
                    handler.FollowTranslate(currentView, pos);
                    display.Repaint(currentView);
                    break;
                case CommandsAndStates.Zooming:
                    handler.FollowZoom(currentView, pos);
                    display.Repaint(currentView);
                    break;
                case CommandsAndStates.ZoomingFrame:
                    handler.FollowZoomFrame(currentView, pos);
                    display.Repaint(currentView);
                    break;
                case CommandsAndStates.MovingStation:
                    handler.FollowMoveStation(currentView, pos);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.MovingSection:
                    handler.FollowMoveSection(currentView, pos);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.MovingImage:
                    handler.FollowMoveImage(currentView, pos);
                    display.RepaintAll();
                    break;
                case CommandsAndStates.DrawingLine:
                    // Line following happens only over the current panel in a fixed projection.
                    // return and break have the same effect here because nothing follows the
                    // switch. Each accepted move also refreshes the coordinates through
                    // LineCoordinatesModified.
                    if ((ViewPanel)sender != currentView || !currentView.IsFixedProjection())
                        return;
                    handler.FollowLine(currentView, pos);
                    UpdateSnapMarker(true, currentView, pos);
                    ActionPerformed(CommandsAndStates.LineCoordinatesModified);
                    break;
                case CommandsAndStates.DrawingPolyline:
                    if ((ViewPanel)sender != currentView || !currentView.IsFixedProjection())
                        return;
                    handler.FollowLine(currentView, pos);
                    UpdateSnapMarker(true, currentView, pos);
                    ActionPerformed(CommandsAndStates.LineCoordinatesModified);
                    break;             
                case CommandsAndStates.MovePointOrLine:
                    UpdateSnapMarker(true, (ViewPanel)sender, pos);
                    break;
                case CommandsAndStates.MovingLine:
                    // Drags the picked vertex only over the current fixed-projection panel, and
                    // repaints every view.
                    if ((ViewPanel)sender != currentView || !currentView.IsFixedProjection())
                        return;
                    handler.FollowMoveLine(currentView, pos);
                    display.RepaintAll();                
                    break;
                case CommandsAndStates.SelectStartpoint:
                    UpdateSnapMarker(true, (ViewPanel)sender, pos);
                    break;
                case CommandsAndStates.AreaSelectingStations:
                    // All four area modes extend the area to the pointer and repaint only the
                    // current view. The mode decides the level only when the area ends.
                    handler.FollowSelectArea(currentView, pos);
                    display.Repaint(currentView);
                    break;
                case CommandsAndStates.AreaSelectingPoints:
                    handler.FollowSelectArea(currentView, pos);
                    display.Repaint(currentView);
                    break;
                case CommandsAndStates.AreaSelectingPartial:
                    handler.FollowSelectArea(currentView, pos);
                    display.Repaint(currentView);
                    break;
                case CommandsAndStates.AreaSelectingSections:
                    handler.FollowSelectArea(currentView, pos);
                    display.Repaint(currentView);
                    break;
                case CommandsAndStates.RotatingObject:
                    // Repaints the command panel as well as the views during an object rotation.
                    handler.FollowRotateObject(currentView, pos);
                    display.Repaint();
                    display.RepaintAll();
                    break;
            }
        }

        /// <summary>
        /// Responds to a button release on the panel.
        /// </summary>
        /// <param name="sender">the panel the mouse was released on.</param>
        /// <param name="e">details</param>
        public override void MouseReleased(object sender, MouseEventArgs e)
        {
            int[] pos = currentView.GetWinPosition(e.X, e.Y);
            // A middle release during a Shift translation finalises it before the switch runs,
            // since the Rotating case below only changes the mode.
            if (e.Button == MouseButtons.Middle)
            {
                if (state == CommandsAndStates.Rotating && Control.ModifierKeys == Keys.Shift)
                {
                    handler.EndTranslate(currentView, pos);
                }
            }
            switch (state)
            {
                case CommandsAndStates.Rotating:
                    switch (e.Button)
                    {
                        // A left release ends the drag but stays in RotateHorizontal for the next
                        // drag. A middle release returns to the mode that was active before the
                        // middle press. When that mode equals resumeState it goes through
                        // ResumeCommand, which sets the same value but shows ResumeCommand
                        // instead.
                        case MouseButtons.Left:
                            state = CommandsAndStates.RotateHorizontal;
                            break;
                        case MouseButtons.Middle:
                            if (restoredState == resumeState)
                            {
                                ActionPerformed(CommandsAndStates.ResumeCommand);
                            }
                            else
                            {
                                state = restoredState;
                                display.ShowCommand(restoredState);
                            }
                            break;
                    }
                    break;
                case CommandsAndStates.RotatePending:
                    // Release without any movement. A middle click returns to the mode it
                    // interrupted, and any other button lands in RotateHorizontal.
                    if (e.Button == MouseButtons.Middle)
                    {
                        state = restoredState;
                        display.ShowCommand(restoredState);
                    }
                    else
                        state = CommandsAndStates.RotateHorizontal;
                    break;
                case CommandsAndStates.RotatingPlane:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // A left release keeps the plane rotation and ends it. EndRotatePlane
                            // ends it on any button.
                            state = CommandsAndStates.RotateVertical;
                            handler.EndRotation(currentView);
                            display.Repaint(currentView);
                            break;
                    }
                    break;
                case CommandsAndStates.EndRotatePlane:
                    state = CommandsAndStates.RotateVertical;
                    handler.EndRotation(currentView);
                    display.Repaint(currentView);
                    break;
                case CommandsAndStates.Translating:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // A left release ends the translation at the release point and returns
                            // to Translate.
                            state = CommandsAndStates.Translate;
                            handler.EndTranslate(currentView, pos);
                            break;
                    }
                    break;
                case CommandsAndStates.Zooming:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // A left release keeps the zoom that FollowZoom has applied and only
                            // changes the mode.
                            state = CommandsAndStates.ContinuousZoom;
                            break;
                    }
                    break;
                case CommandsAndStates.ZoomingFrame:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            state = CommandsAndStates.ZoomByFrame;
                            // The frame is applied only if the pointer moved since the press. A
                            // press and release on the same pixel discards it with
                            // EndZoomFrame(false).
                            if (HasMoved(pos))
                                handler.EndZoomFrame(currentView, true);
                            else
                                handler.EndZoomFrame(currentView, false);
                            display.Repaint(currentView);
                            break;
                    }
                    break;
                case CommandsAndStates.DrawingLine:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // A drag completes the line on release. A release at the press pixel
                            // keeps DrawingLine, so the next press completes or discards the line
                            // instead. Both press-drag-release and click-move-click drawing
                            // therefore work.
                            if (!HasMoved(pos))
                            {
                                break;
                            }
                            ActionPerformed(CommandsAndStates.LineCompleted, true);
                            display.SetDisplayMode(
                                DevManager.Display.PositionChanged);
                            break;
                    }
                    break;
                case CommandsAndStates.MovingStation:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // A left release commits a station move only if the pointer moved
                            // since the last press, and otherwise rejects it. The section and
                            // image cases below follow the same rule.
                            if (HasMoved(pos))
                                ActionPerformed(CommandsAndStates.MoveObject, true);
                            else
                                ActionPerformed(CommandsAndStates.MoveObject, false);
                            break;
                    }
                    break;
                case CommandsAndStates.MovingSection:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            if (HasMoved(pos))
                                ActionPerformed(CommandsAndStates.MoveSection, true);
                            else
                                ActionPerformed(CommandsAndStates.MoveSection, false);
                            break;
                    }
                    break;
                case CommandsAndStates.MovingImage:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            if (HasMoved(pos))
                                ActionPerformed(CommandsAndStates.MoveImageObject, true);
                            else
                                ActionPerformed(CommandsAndStates.MoveImageObject, false);
                            break;
                    }
                    break;
                case CommandsAndStates.MovingLine:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // Same click-versus-drag rule for a vertex move. Both outcomes return
                            // to MovePointOrLine through DoneMovingPointOrLine.
                            if (HasMoved(pos))
                                ActionPerformed(CommandsAndStates.DoneMovingPointOrLine, true);
                            else
                                ActionPerformed(CommandsAndStates.DoneMovingPointOrLine, false);
                            break;
                    }
                    break;                
                case CommandsAndStates.AreaSelectingStations:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // A left release commits the area at station level. Control held alone
                            // passes restricted as true. The idle mode is restored and shown. The
                            // next three cases do the same at their own levels.
                            state = CommandsAndStates.SelectStation;
                            bool restricted = Control.ModifierKeys ==
                                                 Keys.Control;
                            handler.EndSelectArea(currentView, true, SelectionLevel.Station, restricted);
                            display.ShowCommand(state);
                            display.RepaintAll();
                            break;
                    }
                    break;
                case CommandsAndStates.AreaSelectingPoints:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            state = CommandsAndStates.SelectPointOrLine;
                            bool restricted = Control.ModifierKeys ==
                                                 Keys.Control;
                            handler.EndSelectArea(currentView, true, SelectionLevel.Point, restricted);
                            display.ShowCommand(state);
                            display.RepaintAll();
                            break;
                    }
                    break;
                case CommandsAndStates.AreaSelectingPartial:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            state = CommandsAndStates.SelectPartialSection;
                            bool restricted = Control.ModifierKeys ==
                                                 Keys.Control;
                            handler.EndSelectArea(currentView, true, SelectionLevel.SectionElement, restricted);
                            display.ShowCommand(state);
                            display.RepaintAll();
                            break;
                    }
                    break;
                case CommandsAndStates.AreaSelectingSections:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            state = CommandsAndStates.SelectSectionOrObject;
                            bool restricted = Control.ModifierKeys ==
                                                 Keys.Control;
                            handler.EndSelectArea(currentView, true, SelectionLevel.Section, restricted);
                            display.ShowCommand(state);
                            display.RepaintAll();
                            break;
                    }
                    break;
                case CommandsAndStates.RotatingObject:
                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            // A left release ends the object rotation and repaints.
                            state = CommandsAndStates.RotateObject;
                            display.RepaintAll();
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Responds to a mouse wheel action on the panel.
        /// </summary>
        /// <param name="sender">the panel the wheel was rolled over.</param>
        /// <param name="e">details</param>
        public override void MouseWheel(object sender, MouseEventArgs e)
        {
            int[] pos = currentView.GetWinPosition(e.X, e.Y);
            // Integer division by the standard notch size of 120, so deltas of smaller magnitude,
            // such as 60 from fine-grained wheels, give step 0. In that case ZoomBy still runs
            // with a zoom of 0 and the view is repainted. A delta of -240 gives -2 notches and a
            // zoom of -0.2.
            int step = e.Delta / 120;
            // Each notch forward zooms in by the discrete zoom step, each notch back out by as much.
            double zoom = step * ZoomDiscreteIncrements;
            handler.ZoomBy(currentView, pos, (float)zoom);
            display.Repaint(currentView);
        }

        public override void MouseClicked(object sender, EventArgs e)
        {
            // Opens the property display only when a click arrives in AreaSelectingSections or
            // SelectPartialSection. In every other mode clicks are ignored.
            if (state == CommandsAndStates.AreaSelectingSections || state == CommandsAndStates.SelectPartialSection)
                ActionPerformed(CommandsAndStates.ShowProperties);
        }

        #endregion
        #region KeyListener Members

        public void KeyPressed(object sender, KeyEventArgs e)
        {
            // Shift pressed during a middle-button rotation switches the drag to translation. Only
            // the first press pushes the matrix at the last press position, and the return keeps
            // Shift out of the shortcut tables.
            if (e.KeyCode == Keys.ShiftKey &&
                (Control.MouseButtons & MouseButtons.Middle) != 0 &&
                state == CommandsAndStates.Rotating)
            {
                if (!shiftPressed)
                    handler.PushMatrix(currentView, mousePos);
                shiftPressed = true;
                return;
            }
            // Default skips the first table, Shortcuts runs it, and ShiftPrefix handles a prefixed
            // key. Any other key set returns at once. In Default and Shortcuts the key then also
            // goes through the common switch below, so a key can trigger an action in both.
            switch (activeKeys)
            {
                case CommandKeySet.Default:
                    break;
                case CommandKeySet.Shortcuts:
                {
                    switch (e.KeyCode)
                    {
                        // Keys 1 to 4 choose projection indexes 0 to 3 through the menu overload.
                        case Keys.D1:
                            ActionPerformed(CommandsAndStates.SetViewProjection, 0);
                            break;
                        case Keys.D2:
                            ActionPerformed(CommandsAndStates.SetViewProjection, 1);
                            break;
                        case Keys.D3:
                            ActionPerformed(CommandsAndStates.SetViewProjection, 2);
                            break;
                        case Keys.D4:
                            ActionPerformed(CommandsAndStates.SetViewProjection, 3);
                            break;
                        case Keys.F1:
                            display.SetDisplayMode(DevManager.Display.TestingNewFunctionality);
                            break;
                        case Keys.A:
                            ActionPerformed(CommandsAndStates.SetViewGraphics, 0);
                            break;
                        case Keys.B:
                            // B and W pass false and true to the background switch for black and
                            // white. B then also reaches MarkDestination in the common switch.
                            ActionPerformed(CommandsAndStates.WhiteBackground, false);
                            break;
                        case Keys.C:
                            ActionPerformed(CommandsAndStates.CentreOnPoint);
                            break;
                        case Keys.D:
                            // D removes the current selection. The common switch only acts on D
                            // when Ctrl and Alt are both held.
                            handler.RemoveSelection();
                            display.RepaintAll();
                            break;
                        case Keys.Add:
                            ActionPerformed(CommandsAndStates.ResizeObject, 1);
                            break;
                        case Keys.F:
                            ActionPerformed(CommandsAndStates.Fullscreen);
                            break;
                        case Keys.G:
                            ActionPerformed(CommandsAndStates.SetViewGraphics, 2);
                            break;
                        case Keys.L:
                            ActionPerformed(CommandsAndStates.ToggleLighting);
                            break;
                        case Keys.N:
                            ActionPerformed(CommandsAndStates.ToggleNormals);
                            break;
                        case Keys.O:
                            ActionPerformed(CommandsAndStates.OpenFile);
                            break;
                        case Keys.R:
                            ActionPerformed(CommandsAndStates.RotateHorizontal);
                            break;
                        case Keys.S:
                            ActionPerformed(CommandsAndStates.SelectPointOrLine);
                            break;
                        case Keys.Subtract:
                            ActionPerformed(CommandsAndStates.ResizeObject, -1);
                            break;
                        case Keys.T:
                            ActionPerformed(CommandsAndStates.Translate);
                            break;
                        case Keys.W:
                            ActionPerformed(CommandsAndStates.WhiteBackground, true);
                            break;
                        case Keys.X:
                            // X and Z zoom the current view out and in by one discrete step. With
                            // Shift held, X also arms the ShiftPrefix key set in the common
                            // switch.
                            ActionPerformed(CommandsAndStates.DiscreteZoom, -1);
                            break;
                        case Keys.Z:
                            ActionPerformed(CommandsAndStates.DiscreteZoom, 1);
                            break;
                    }
                    break;
                }
                case CommandKeySet.ShiftPrefix:
                {
                    // The prefix is consumed by the next key other than Shift. With Shift held and
                    // a listed key, the action runs and the method returns. An unlisted or
                    // unshifted key resets the set and falls through to the common switch. For
                    // example, Shift+X then Shift+S saves, and Shift+X then S only resets.
                    bool cond = e.Shift && e.KeyCode != Keys.ShiftKey;
                    if (cond)
                    {
                        switch (e.KeyCode)
                        {
                            case Keys.A:
                                ActionPerformed(CommandsAndStates.ShowAxis);
                                break;
                            case Keys.F:
                                ActionPerformed(CommandsAndStates.OpenFile);
                                break;
                            case Keys.F1:
                                display.SetDisplayMode(DevManager.Display.TestingNewFunctionality);
                                break;
                            case Keys.P:
                                ActionPerformed(CommandsAndStates.PrintCurrentSelection);
                                break;
                            case Keys.S:
                                ActionPerformed(CommandsAndStates.SaveFile);
                                break;
                            case Keys.V:
                                ((DevManager)display).ReValidateAllSections();
                                break;
                            default:
                                cond = false;
                                break;
                        }
                    }
                    // The prefix always resets to Default, whatever set was active before Shift+X.
                    // A key event for Shift itself keeps the prefix armed.
                    if (e.KeyCode != Keys.ShiftKey)
                        activeKeys = CommandKeySet.Default;
                    if (cond)
                        return;
                    break;
                }
                default:
                    return;
            }
            // Runs for Default, Shortcuts and unconsumed ShiftPrefix keys. Most cases here check
            // modifiers themselves.
            switch (e.KeyCode)
            {
                case Keys.Return:
                    // Return accepts the selection in DefineSection or finishes an insertion in
                    // InsertObject, and does nothing in other modes.
                    if (state == CommandsAndStates.DefineSection)
                        ActionPerformed(CommandsAndStates.AcceptCurrentSelection);
                    else if (state == CommandsAndStates.InsertObject)
                        ActionPerformed(CommandsAndStates.DoneInsertingObject);
                    break;
                case Keys.Escape:
                    ActionPerformed(CommandsAndStates.CancelCurrentCommand);
                    break;
                // Delete works only in the two selection modes, and still goes through the
                // disabled check and the VerifyDelete confirmation.
                case Keys.Delete:
                    if (state == CommandsAndStates.SelectSectionOrObject || state == CommandsAndStates.SelectPartialSection)
                        ActionPerformed(CommandsAndStates.Delete);
                    break;
                case Keys.X:
                    // Shift+X arms the one-key prefix table handled above.
                    if (e.Shift)
                        activeKeys = CommandKeySet.ShiftPrefix;
                    break;
                case Keys.Z:
                    // e.Control is true whenever Ctrl is down, so Ctrl+Shift+Z also undoes the
                    // last move.
                    if (e.Control)
                    {
                        handler.UndoMove();
                        display.RepaintAll();
                    }
                    break;
                case Keys.B:
                    handler.MarkDestination();
                    display.RepaintAll();
                    break;
                case Keys.C:
                    // C clears destinations only without Ctrl or Alt. Ctrl+C and Alt+C do nothing
                    // here.
                    if (e.Control || e.Alt)
                        break;
                    handler.ClearDestinations();
                    display.RepaintAll();
                    break;
                case Keys.D:
                    // Ctrl+Alt+D copies the handler's debug text for the current mode. The empty
                    // check matters because Clipboard.SetText throws for a null or empty string.
                    if (!e.Alt || !e.Control)
                        break;
                    string debugInfo = handler.GetDebugInfoFromSelection(state);
                    if (!string.IsNullOrEmpty(debugInfo))
                        Clipboard.SetText(debugInfo);
                    break;
                case Keys.Y:
                    // Shift alone toggles texture drawing. Without Shift, Y loads a bitmap
                    // texture, but only while texture drawing is on. The views are repainted even
                    // when the dialog is cancelled.
                    if (Control.ModifierKeys == Keys.Shift)
                    {
                        ((DevManager)display).GetFrame().DrawUsingTexture =
                            !((DevManager)display).GetFrame().DrawUsingTexture;
                        display.RepaintAll();
                        break;
                    }

                    if (!((DevManager)display).GetFrame().DrawUsingTexture)
                        break;

                    var openFileDialog = new OpenFileDialog
                    {
                        Title = "Open Image",
                        Filter = "bmp files (*.bmp)|*.bmp"
                    };
                    if (openFileDialog.ShowDialog() == DialogResult.OK)
                        NeHeTexture.LoadBmp(openFileDialog.FileName);
                    display.RepaintAll();
                    openFileDialog.Dispose();
                    break;
                case Keys.L:
                    if (!((DevManager)display).GetFrame().DrawUsingTexture)
                        break;

                    // L and M scale the shared texture factor by the same constant in opposite
                    // directions, so L followed by M brings it back (apart from rounding): 1.0
                    // becomes 1.1487 and then 1.0 again.
                    ViewPanel.TexFactor *= 1.1487;
                    display.RepaintAll();
                    break;
                case Keys.M:
                    if (!((DevManager)display).GetFrame().DrawUsingTexture)
                        break;

                    ViewPanel.TexFactor /= 1.1487;
                    display.RepaintAll();
                    break;
                case Keys.F:
                    if (!e.Control || !e.Alt)
                        break;

                    // Ctrl+Alt+F creates a SelectControl and initialises it with the frame.
                    new SelectControl().Init(((DevManager)display).GetFrame());
                    break;
                case Keys.O:
                    if (!e.Control || !e.Alt)
                        break;
                    // Ctrl+Alt+O flips a static flag, so the change affects every MovingObject.
                    MovingObject.DrawVehicleFrontToFace =
                        !MovingObject.DrawVehicleFrontToFace;
                    break;
                case Keys.I:
                    if (!e.Control || !e.Alt)
                        break;
                    OrderedDictionary<Guid, Graph> selection = ((DevManager)display).GetScene().GetSelection().GetGraph();
                    int length1 = selection.Count;
                    string indent = "    ";
                    Console.WriteLine("");
                    Console.WriteLine("Element count: " + length1);
                    for (int index = 0; index < length1; ++index)
                    {
                        if (selection[index] is Edge)
                        {
                            var edge = (Edge)selection[index];
                            Console.Write("Edge: " + edge.ID);
                            if (edge.IsVisible())
                                Console.WriteLine(" (" + edge.Length + "m)");
                            else
                                Console.WriteLine(" (binding)");
                            Console.WriteLine(indent + "-> Vertex: " + edge.Begin.ID);
                            Console.WriteLine(indent + "-> Vertex: " + edge.End.ID);
                        } else
                        {
                            var vertex = (Vertex)selection[index];
                            Console.WriteLine("Vertex: " + vertex.ID);
                            for (int connection = 0; connection < vertex.Connections.Count; ++connection)
                                Console.WriteLine(
                                    indent + "-> Edge: " + ((Edge)vertex.Connections[connection]).ID);
                        }
                    }
                    break;
                case Keys.J:
                    if (!e.Control || !e.Alt)
                        break;

                    // Ctrl+Alt+J sends DebugInterpolation through the keyboard overload.
                    ActionPerformed(CommandsAndStates.DebugInterpolation);
                    break;
                case Keys.K:
                    if (!e.Control || !e.Alt)
                        break;
                    // Ctrl+Alt+K writes the MineAreaTimes data to a chosen text file. A false
                    // result warns that the file may be partly written. An exception is printed to
                    // the console and reported in a box titled with the file name.
                    var saveFileDialog = new SaveFileDialog
                    {
                        Filter = "Textdokument (*.txt)|*.txt"
                    };
                    bool confirmed = saveFileDialog.ShowDialog() == DialogResult.OK;
                    if (!confirmed)
                        break;
                    try
                    {
                        if (!MineAreaTimes.WriteFile(saveFileDialog.FileName))
                        {
                            string fileName = System.IO.Path.GetFileName(saveFileDialog.FileName);
                            confirmed = MessageBox.Show(((DevManager)display).GetFrame(),
                                       "The file cannot be completed, some parts may have been written.",
                                       fileName, MessageBoxButtons.OK,
                                       MessageBoxIcon.Exclamation,
                                       MessageBoxDefaultButton.Button1) ==
                                   DialogResult.OK;
                        }
                    } catch (Exception ex)
                    {
                        string fileName = System.IO.Path.GetFileName(saveFileDialog.FileName);
                        string message = "The file cannot be written.";
                        Console.WriteLine(message);
                        Console.WriteLine("(" + ex.Message + ")");
                        confirmed = MessageBox.Show(((DevManager)display).GetFrame(), message, fileName,
                                   MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                                   MessageBoxDefaultButton.Button1) ==
                               DialogResult.OK;
                    }
                    break;
                case Keys.U:
                    if (!e.Control || !e.Alt)
                        break;

                    // Ctrl+Alt+U is marked handled, turns on segment-state drawing, and gives the
                    // first segment of every section a fresh state and a blue first appearance.
                    // The drawing cache is cleared so the change shows. Each section must be a
                    // SegmentedSection whose first segment is a Section, or the casts throw.
                    e.Handled = true;
                    ((DevManager)display).GetFrame().ShowSegmentStates = true;
                    SceneGraph scene = ((DevManager)display).GetScene();
                    for (int index = 0; index < scene.SectionCount; ++index)
                    {
                        Section section = (Section)((SegmentedSection)scene.GetSection(index))
                                .GetSegments()[0];
                        section.ClearState();
                        section.AddState(2, 10.0, true);
                        section.Appearances[0].Colour = Colour.Blue.RGBa;
                        scene.GetSection(index).ClearDrawingCache();
                    }
                    display.RepaintAll();
                    break;
            }
        }

        public void KeyReleased(object sender, KeyEventArgs e)
        {
            // Only Shift matters here. Releasing it while the middle button still drags a rotation
            // ends the translation, pushes the matrix at the last press position and releases the
            // projection, so rotation resumes from there.
            if (e.KeyCode != Keys.ShiftKey)
                return;
            if ((Control.MouseButtons & MouseButtons.Middle) != 0 &&
                state == CommandsAndStates.Rotating)
            {
                int[] tolerance = new int[2];
                // A fresh two-element array is passed instead of the pointer position.
                handler.EndTranslate(currentView, tolerance);
                handler.PushMatrix(currentView, mousePos);
                currentView.SetProjection(Projection.NotFixed, false);
            }
            // Cleared on every Shift release, so the next Shift press during a rotation pushes the
            // matrix again.
            shiftPressed = false;
        }

        /// <summary>
        /// Character key events are ignored. All shortcuts are handled in the KeyEventArgs
        /// overload.
        /// </summary>
        public void KeyPressed(object sender, KeyPressEventArgs e)
        {
        }

        #endregion

        #region ButtonListener Members

        /// <summary>
        /// Responds to a button press event.
        /// </summary>
        /// <param name="sender">the button control that was pressed.</param>
        /// <param name="e">the event details.</param>
        public void ButtonPressed(object sender, MouseEventArgs e)
        {
            // Runs the fixed command, so mouse-button presses on a command button behave like the
            // menu entry.
            logger.Info("buttonPressed(" + command + "): System.Windows.Forms.MouseEventArgs");
            ActionPerformed(command);
        }

        /// <summary>
        /// Runs the command associated with the button.
        /// </summary>
        /// <param name="sender">the button to run the command.</param>
        /// <param name="e">additional arguments.</param>
        public void ButtonPressed(object sender, EventArgs e)
        {
            logger.Info("buttonPressed(" + command + "): System.EventArgs");
            // Menu items that carry a choice pass their index. SetProjectionFromMenu is translated
            // to SetViewProjection. These cases need sender to be a MenuItem, or the cast throws.
            // Every other command runs without an index.
            switch (command)
            {
                case CommandsAndStates.OpenFileFromList:
                    ActionPerformed(command, ((MenuItem)sender).Index);
                    return;
                case CommandsAndStates.SetViewGraphics:
                    ActionPerformed(command, ((MenuItem)sender).Index);
                    break;
                case CommandsAndStates.SetProjectionFromMenu:
                    ActionPerformed(CommandsAndStates.SetViewProjection, ((MenuItem)sender).Index);
                    break;
                case CommandsAndStates.LoadSampleGraph:
                    ActionPerformed(command, ((MenuItem)sender).Index);
                    break;
                default:
                    ActionPerformed(command);
                    break;
            }
        }

        /// <summary>
        /// Runs the command associated with the button.
        /// </summary>
        /// <param name="sender">the button to run the command.</param>
        /// <param name="e">additional arguments.</param>
        public void ButtonPressed(object sender, ClickEventArgs e)
        {
            // Clicks passed with ClickEventArgs simply run the fixed command.
            ActionPerformed(command);
        }

        #endregion

        // Set current panel if mouse is above it.
        public void SetCurrent(ViewPanel view)
        {
            // Switching panels clears Active on the previous one before setting it on the new one.
            // Among the panels passed here, at most one is active at a time. A null view throws
            // when Active is set.
            if (view == currentView)
                return;
            if (currentView != null)
                currentView.Active = false;
            currentView = view;
            currentView.Active = true;
        }

        // Enable/disable buttons
        public void Enable(CommandsAndStates command, bool enable)
        {
            // Disabling the command that is the current mode first sends None through
            // ActionPerformed. Only RotateHorizontal, Delete and DrawPolyline have flags.
            // Disabling Delete, for example, sets flag 1, which both IsDisabled and the Delete
            // case read. Other commands pass through with no effect.
            bool disable = !enable;
            if (disable && command == state)
            {
                ActionPerformed(CommandsAndStates.None);
            }
            switch (command)
            {
                case CommandsAndStates.RotateHorizontal:                    
                    disabledCommands[0] = disable;
                    return;
                case CommandsAndStates.Delete:
                    disabledCommands[1] = disable;
                    return;
                case CommandsAndStates.DrawPolyline:
                    disabledCommands[2] = disable;
                    return;
            }
        }

        // Set the set of active keys
        public void SetActiveKeys(CommandKeySet activeKeys)
        {
            // Takes effect on the next KeyPressed. Shift+X and its follow-up key also change it.
            this.activeKeys = activeKeys;
        }

        // Enable/disable command dialog-buttons
        private void Enable(InstructionSet commands, bool enable)
        {
            // Flag 3 blocks the three selection commands while a dialog-style command is open.
            // Opening such a command passes false and closing it passes true.
            switch (commands)
            {
                case InstructionSet.NoCommandDialog:
                    disabledCommands[3] = !enable;
                    break;
            }
        }

        // Check if command button is disabled
        private bool IsDisabled(CommandsAndStates command)
        {
            // The three selection commands share flag 3, so they are blocked and unblocked
            // together. Any command not listed is never disabled.
            switch (command)
            {
                case CommandsAndStates.RotateHorizontal:
                    return disabledCommands[0];
                case CommandsAndStates.Delete:
                    return disabledCommands[1];
                case CommandsAndStates.SelectPointOrLine:
                    return disabledCommands[3];
                case CommandsAndStates.SelectSectionOrObject:
                    return disabledCommands[3];
                case CommandsAndStates.SelectPartialSection:
                    return disabledCommands[3];
            }
            return false;
        }

        private void UpdateSnapMarker(bool visible, ViewPanel view,
                                      int[] currentPos = null)
        {
            // Acts only while snapping is on and the event came from the current panel. currentPos
            // is needed only when showing the marker, so the hiding calls leave it null.
            if (!trackMovement || view != currentView)
                return;
            
            if (visible)
                handler.FollowSnap(currentView, currentPos);
            else
                handler.EndSnap(currentView);
            display.Repaint(currentView);
        }

        private bool HasMoved(int[] currentPos)
        {
            // An exact pixel comparison with the last press, with no tolerance: (100,50) against
            // (100,51) already counts as moved.
            return currentPos[X] != mousePos[X] ||
                   currentPos[Y] != mousePos[Y];
        }

        private void tool_ToolClosedEvent(MiningTool tool)
        {
            // Detaches the handler that ActionPerformed attached when the tool was created.
            tool.ToolClosedEvent -= tool_ToolClosedEvent;
        }
    }
}
