/*
 * Drives zooming in a view panel as a state machine kept in the inherited state field, which
 * CommandHandlerFor sets to the chosen command. A left press runs a discrete zoom, or turns
 * ZoomBegin into ZoomInProgress and ZoomFrameBegin into ZoomFrameEnd and starts the handler. Mouse
 * moves then follow the zoom, and a left release returns to the Begin state. A right press zooms
 * out or cancels an active drag or frame. All zoom work goes through one private CommandHandler.
 */
using System.Windows.Forms;
using System.Drawing;

namespace PelviNor
{
    public class ZoomTool : UserInteractionTool
    {
        /// <summary>
        /// The step passed to ZoomBy in ZoomOnce: +0.1 on a left press and -0.1 on a right press.
        /// </summary>
        public const float ZoomDiscreteIncrements = 0.1f;

        /// <summary>
        /// Kept for the tool's lifetime, so a zoom begun in one event and followed or ended in
        /// later events goes through the same handler.
        /// </summary>
        private CommandHandler handler = new CommandHandler(null);

        public ZoomTool()
        {

        }

        public override void Exec()
        {
        }

        public override void MouseMoved(object sender, MouseEventArgs e)
        {
            // currentView is set only by MouseLeftPressed, so a move event before the
            // first left press has no view to work on.
            int[] pos = currentView.GetWinPosition(e.X, e.Y);
            // Only the two active drag states follow the pointer; in any other state, movement is
            // ignored.
            switch (state)
            {
                //if state == Zoom 
                case CommandsAndStates.ZoomInProgress:
                    handler.FollowZoom(currentView, pos);
                    currentView.Repaint();
                    break;
                //if state == ZoomFrame
                case CommandsAndStates.ZoomFrameEnd:
                    handler.FollowZoomFrame(currentView, pos);
                    currentView.Repaint();
                    break;
            }
        }

        public override void MouseLeftPressed(object sender, MouseEventArgs e)
        {
            // Stores the pressed panel, so the later move and release events act on the view where
            // the drag began.
            currentView = (ViewPanel)sender;

            int[] pos = currentView.GetWinPosition(e.X, e.Y);
            switch (state)
            {
                //if state == one Zoom: move wheel by discrete factor
                case CommandsAndStates.ZoomOnce:
                    handler.ZoomBy(currentView, pos, ZoomDiscreteIncrements);
                    currentView.Repaint();
                    break;
                //if state == Zoom: start interactive zoom
                case CommandsAndStates.ZoomBegin:
                    // The state changes before BeginZoom, so the next move events are routed to
                    // FollowZoom.
                    state = CommandsAndStates.ZoomInProgress;
                    handler.BeginZoom(currentView, pos);
                    break;
                //if state == ZoomFrame: start interactive zoomFrame
                case CommandsAndStates.ZoomFrameBegin:
                    state = CommandsAndStates.ZoomFrameEnd;
                    handler.BeginZoomFrame(currentView, pos);
                    break;
                //if state == Zoom: no action
                case CommandsAndStates.ZoomInProgress:
                    break;
                //if state == ZoomFrame: no action
                case CommandsAndStates.ZoomFrameEnd:
                    break;
            }
            // Records the press point as a zero-size tracker, which the release handler's HasMoved
            // compares against.
            mouseTracker = new Rectangle(pos[0], pos[1], 0, 0);
        }

        public override void MouseLeftReleased(object sender, MouseEventArgs e)
        {
            int[] pos = currentView.GetWinPosition(e.X, e.Y);
            switch (state)
            {
                //if state == Zoom: accept
                case CommandsAndStates.ZoomInProgress:
                    state = CommandsAndStates.ZoomBegin;
                    break;
                //if state == ZoomFrame: accept or reject
                case CommandsAndStates.ZoomFrameEnd:
                    state = CommandsAndStates.ZoomFrameBegin;
                    // A frame is accepted only if the release point differs from the press point.
                    // For example, pressing and releasing both at (40, 25) rejects it.
                    if (HasMoved(new Point(pos[0], pos[1])))
                    {
                        handler.EndZoomFrame(currentView, true); // accept zoom frame
                    }
                    else
                    {
                        handler.EndZoomFrame(currentView, false);
                    }
                    currentView.Repaint();
                    break;
            }
        }

        public override void MouseRightPressed(object sender, MouseEventArgs e)
        {
            // This local shadows the field, so a right press acts on the clicked panel without
            // changing the view that the left-drag events use.
            ViewPanel currentView = (ViewPanel)sender;

            int[] pos = currentView.GetWinPosition(e.X, e.Y);
            switch (state)
            {
                //if state == one Zoom: move wheel by discrete factor
                case CommandsAndStates.ZoomOnce:
                    handler.ZoomBy(currentView, pos, (-ZoomDiscreteIncrements));
                    currentView.Repaint();
                    break;
                //if state == Zoom: reject
                case CommandsAndStates.ZoomInProgress:
                    // Cancels an interactive zoom: the state goes back to ZoomBegin and EndZoom is
                    // told not to accept.
                    state = CommandsAndStates.ZoomBegin;
                    handler.EndZoom(currentView, false);
                    currentView.Repaint();
                    break;
                //if state == ZoomFrame: zoom in on middle of frame
                case CommandsAndStates.ZoomFrameBegin:
                    // In frame mode before any frame is started, a right press zooms by -1.0
                    // around the pointer.
                    handler.ZoomBy(currentView, pos, -1.0f);
                    currentView.Repaint();
                    break;
                //if state == ZoomFrame: reject
                case CommandsAndStates.ZoomFrameEnd:
                    state = CommandsAndStates.ZoomFrameBegin;
                    handler.EndZoomFrame(currentView, false);
                    currentView.Repaint();
                    break;
            }
        }

        public override void MouseWheelMoved(object sender, MouseEventArgs e)
        {
            ViewPanel currentView = (ViewPanel)sender;
            int[] pos = currentView.GetWinPosition(e.X, e.Y);

            // Wheel Delta comes in units of 120 per notch, so integer division counts notches. For
            // example, -240 gives -2, while a partial delta below 120 gives 0 and therefore no
            // zoom.
            int clicks = e.Delta / 120;

            // Passes the notch count as the second argument to ToOglDistance and uses element 1 of
            // the result as the zoom distance.
            double ddelta = (currentView.ToOglDistance(0, clicks))[1];
            float distance = (float)ddelta;
            handler.ZoomBy(currentView, pos, distance);

            currentView.Repaint();
        }

        protected override bool Handles(CommandsAndStates command)
        {
            // Claims seven commands, including ZoomToPan and ZoomToFit. While this tool is
            // registered, CommandHandlerFor returns it for any of them.
            return (command == CommandsAndStates.ZoomOnce ||
                    command == CommandsAndStates.ZoomBegin ||
                    command == CommandsAndStates.ZoomFrameBegin ||
                    command == CommandsAndStates.ZoomInProgress ||
                    command == CommandsAndStates.ZoomToPan ||
                    command == CommandsAndStates.ZoomToFit ||
                    command == CommandsAndStates.ZoomFrameEnd);
        }

        protected override CommandsAndStates handledCommand
        {
            // AddTool checks only this one command against already registered tools, so ZoomOnce
            // must be unhandled for this tool to register.
            get { return CommandsAndStates.ZoomOnce; }
        }

        protected override object localContext
        {
            // Ignores any context that CommandHandlerFor assigns; each zoom works on the sender's
            // view instead.
            get { return null; }
            set { }
        }
    }
}
