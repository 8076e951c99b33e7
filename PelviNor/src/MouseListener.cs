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
		public virtual void MouseEntered(object sender, EventArgs e) {}

		/// Called when mouse leaves viewport if the particular listener has been registered.
		public virtual void MouseExited(object sender, EventArgs e) {}

		/// Called when a mouse button is pressed on the viewport if the particular listener has been registered.
		public virtual void MousePressed(object sender, MouseEventArgs e) {}

		/// Called when a mouse button is released on the viewport if the particular listener has been registered.
		public virtual void MouseReleased(object sender, MouseEventArgs e) {}

		/// Called when the mouse changes position on the viewport if the particular listener has been registered.
		public virtual void MouseMoved(object sender, MouseEventArgs e) {}

		/// Called when a mouse button is clicked on the viewport if the particular listener has been registered.
		public virtual void MouseClicked(object sender, EventArgs e) {}

		/// Called when the mouse wheel is being rotated over the area and
		/// the particular listener has been registered.
		public virtual void MouseWheel(object sender, MouseEventArgs e) {}
	}
}
