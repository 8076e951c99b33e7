/*
 * Base for tools that react to mouse input in a view panel, registered under the UtilityTool
 * category. Every mouse handler is an empty virtual, so a subclass overrides only the events it
 * needs. Subclasses share currentView and mouseTracker, which HasMoved compares a pointer position
 * against.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace PelviNor
{
    abstract public class UserInteractionTool : MiningTool
    {
        public bool HandlesMouseWheelEvents = false;
        public bool HandlesKeyEvents = false;
        public bool HandlesEscapeKeyEvents = false;

        public UserInteractionTool()
            : base(ToolCategoryEnum.UtilityTool)
        {

        }

        #region Abstract Mouse and Key functions

        public virtual void MouseEntered(object sender, EventArgs e)
        {
        }

        public virtual void MouseMoved(object sender, MouseEventArgs e)
        {
        }

        public virtual void MouseExited(object sender, EventArgs e)
        {
        }

        public virtual void MouseLeftPressed(object sender, MouseEventArgs e)
        {
        }

        public virtual void MouseLeftReleased(object sender, MouseEventArgs e)
        {
        }

        public virtual void MouseRightPressed(object sender, MouseEventArgs e)
        {
        }

        public virtual void MouseRightReleased(object sender, MouseEventArgs e)
        {
        }

        public virtual void MouseWheelPressed(object sender, MouseEventArgs e)
        {
        }

        public virtual void MouseWheelReleased(object sender, MouseEventArgs e)
        {
        }

        public virtual void MouseWheelMoved(object sender, MouseEventArgs e)
        {
        }

        public virtual void MouseClicked(object sender, EventArgs e)
        {
        }

        #endregion

        #region Protected/Private Members

        protected ViewPanel currentView;

        protected Rectangle mouseTracker;

        /// <summary>
        /// Compares only the tracker's X and Y, not its size. So a move counts as soon as the
        /// pointer is anywhere other than the recorded press corner.
        /// </summary>
        protected bool HasMoved(Point currentPos)
        {
            return (currentPos.X != mouseTracker.X || currentPos.Y != mouseTracker.Y);
        }

        #endregion
    }
}
