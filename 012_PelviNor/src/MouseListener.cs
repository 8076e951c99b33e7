using System;
using System.Windows.Forms;

namespace PelviNor
{
	/// <summary>
	/// The base class for objects registered to listen for mouse
	/// events on the ViewPortPanel.
	/// </summary>
	public class MouseListener 
	{
		/// <summary>
		/// Every handler is empty by default, so subclasses override only the events they need.
		/// </summary>
		public MouseListener() {
		}

		/// Called when mouse enters viewport if the particular listener has been registered.
		public virtual void mouseEntered(object sender, EventArgs e) {}

		/// Called when mouse leaves viewport if the particular listener has been registered.
		public virtual void mouseExited(object sender, EventArgs e) {}

		/// Called when a mouse button is pressed on the viewport if the particular listener has been registered.
		public virtual void mousePressed(object sender, MouseEventArgs e) {}

		/// Called when a mouse button is released on the viewport if the particular listener has been registered.
		public virtual void mouseReleased(object sender, MouseEventArgs e) {}

		/// Called when the mouse changes position on the viewport if the particular listener has been registered.
		public virtual void mouseMoved(object sender, MouseEventArgs e) {}

		/// Called when a mouse button is clicked on the viewport if the particular listener has been registered.
		public virtual void mouseClicked(object sender, EventArgs e) {}

		/// Called when the mouse wheel is being rotated over the area and
		/// the particular listener has been registered.
		public virtual void MouseWheel(object sender, MouseEventArgs e) {}
	}
}
