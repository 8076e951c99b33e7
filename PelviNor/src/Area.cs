using OpenGL;
using SyvoLia.Baseclasses;

namespace PelviNor
{
	/// <summary>
        /// Class Area used to display a rectangular area selected in a view panel.
	/// </summary>
	public class Area: ViewGraphics
	{
		/// <summary>
		/// The four corners of the rectangle, in drawing order. def[0] is the fixed anchor. The
		/// array is created only by setPosition, so that must run before setExtent or display.
		/// </summary>
		private double[][] def;
		private float[] colour;
		private ViewPanel active;
		/// <summary>
		/// Default Constructor.
		/// </summary>
		public Area() {

		}
		/// <summary>
		/// Displays this Area using OpenGl functions. This area is displayed in the form of four lines connected by the
		/// specified coordinates sent from the parameter view.
		/// </summary>
        /// <param name="view">ViewPanel instance where this area is to be displayed.</param>
		public override void Display(ViewPanel view)	{
			// The area is drawn only in the view where it was placed. active becomes null when the
			// area is hidden.
			if(view == active) {
				// The corners are in 2D surface coordinates, so they are drawn with an identity
				// matrix on that surface. load3DWorld must follow to restore the 3D setup.
				view.Load2DSurface();

				// draw area
				GL.glPushMatrix();
				GL.glLoadIdentity();
	
					Line line = new Line();
					line.SetColour(this.colour);
					line.Init();
					line.DrawLine(def[0], def[1]);
					line.DrawLine(def[1], def[2]);
					line.DrawLine(def[2], def[3]);
					line.DrawLine(def[3], def[0]);

				GL.glPopMatrix();

				view.Load3DWorld();
			}
		}
		/// <summary>
		/// Method for setting bounded area line colour.
		/// </summary>
		/// <param name="colour">New colour vector.</param>
		public void SetColour(float[] colour) {
			this.colour = colour;
		}
		/// <summary>
		/// Defines the boundaries of this area in the window coordinates.
		/// </summary>
		/// <param name="win_x">Horizontal position in window coordinates.</param>
		/// <param name="win_y">Vertical position in window coordinates.</param>
		/// <param name="view">ViewPanel instance this area is to be displayed in.</param>
		public void SetExtent(int win_x, int win_y, ViewPanel view) {
			// dist is the offset from the anchor. With anchor (2,3) and dist (4,-1), the corners
			// become def[1] (6,3), def[2] (6,2) and def[3] (2,2). def[1] keeps the anchor's y and
			// def[3] keeps the anchor's x from setPosition.
			double[] dist = view.ToOglDistance(win_x, win_y);

			double x = def[0][0] + dist[0];
			double y = def[0][1] + dist[1];

			def[1][0] = x;
			def[2][0] = x;
			def[2][1] = y;
			def[3][1] = y;
		}
		/// <summary>
		/// Sets the position of this area using the window coordinates and translates them to opengl coordinates using
		/// the method on the view panel instance used. Also makes the area visible using the method in a base class setVisible.
		/// </summary>
		/// <param name="win_x">Horizontal position of the area in window coordinates.</param>
		/// <param name="win_y">Vertical position of the area in window coordinates.</param>
		/// <param name="view">ViewPanel instance where this area is to be displayed in.</param>
		public void SetPosition(int win_x, int win_y, ViewPanel view) {
			double[] p = view.ToOgl(win_x, win_y).ToArray();
		    // All four corners start at the pressed point with z 0, so the rectangle has zero size
		    // until setExtent is called.
		    this.def = new double[4][]{	new double[3]{p[0], p[1], 0},
										new double[3]{p[0], p[1], 0},
										new double[3]{p[0], p[1], 0},
										new double[3]{p[0], p[1], 0}};
			active = view;
			SetVisible(true);
		}
		/// <summary>
        /// Makes this area visible and calls for the base method setting the boolean visible.
        /// </summary>
        /// <param name="activate">New visible value.</param>
		public override void SetVisible(bool activate) {
			base.SetVisible(activate);
			// Hiding the area drops the view, so Display() draws nothing until setPosition is
			// called again.
			if(!this.IsVisible())
				active = null;
		}
	}
}
