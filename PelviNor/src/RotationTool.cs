/*
 * Turns a mouse drag into orbit angles for a 3D view and hands them to the view's Rotate3DOrbit.
 * Each drag is measured from a base point. While that point stays the same, the drag offset is
 * added to the angles the view held when the drag began, rather than piling up across calls.
 * Horizontal angles wrap around to stay in range, while vertical ones are clamped.
 */
using System.Windows.Forms;
using System.Drawing;

namespace PelviNor
{
    /// <summary>
    /// Rotation tool is a standard tool for our 3D UI.  This tool handles all
    /// mouse translation into rotation matrices for the 3D viewport.
    /// </summary>
    public class RotationTool : MiningTool
    {
        public static bool ConstrainedOrbit = true;

        private double angleOfRotationX = 0;
        private double angleOfRotationY = 0;
        private double xAngleSaved = 0;
        private double yAngleSaved = 0;
        private Point basePointSaved = new Point();

        private Rectangle mouseTracker = new Rectangle();

        public RotationTool()
            : base(ToolCategoryEnum.CameraTool)
        {

        }

        public override void Exec()
        {
            state = CommandsAndStates.Rotate3D;
        }

        public void RotateView(ViewPanel currentView, Rectangle mouseTracker)
        {
            // A new tracker origin marks a new drag. The base point is updated and the view's
            // saved angles are captured once, so later calls in the same drag reuse them.
            if (basePointSaved.X != mouseTracker.X || basePointSaved.Y != mouseTracker.Y)
            {
                basePointSaved.X = mouseTracker.X;
                basePointSaved.Y = mouseTracker.Y;

                xAngleSaved = currentView.XAngleSaved;
                yAngleSaved = currentView.YAngleSaved;
            }

            float height = currentView.WinSize.Height;
            int xMove = mouseTracker.Width;
            int yMove = mouseTracker.Height;

            // For example, a height of 600, an xMove of 300 and a saved angle of 120 give
            // 300/600*180 + 120 = 210, which wraps to -150.
            angleOfRotationX = (xMove / height * 180.0) + xAngleSaved;
            if (angleOfRotationX < -180)
            {
                angleOfRotationX += 360;
            }
            else if (angleOfRotationX > 180)
            {
                angleOfRotationX -= 360;
            }
            // Y is clamped rather than wrapped, so the vertical orbit stops at straight up or
            // straight down (±90).
            angleOfRotationY = (yMove / height * 180.0) + yAngleSaved;
            if (angleOfRotationY < -90)
            {
                angleOfRotationY = -90;
            }
            else if (angleOfRotationY > 90)
            {
                angleOfRotationY = 90;
            }

            currentView.Rotate3DOrbit(angleOfRotationX, angleOfRotationY);
        }

        protected override bool Handles(CommandsAndStates command)
        {
            return command == CommandsAndStates.Rotate3D;
        }

        protected override CommandsAndStates handledCommand
        {
            get { return CommandsAndStates.Rotate3D; }
        }

        protected override object localContext
        {
            // Ignores any context that CommandHandlerFor assigns.
            get { return null; }
            set { }
        }

        public void MousePressed(object sender, MouseEventArgs e)
        {
        }
    }
}
