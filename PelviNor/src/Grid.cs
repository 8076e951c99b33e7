using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using SyvoLia.Baseclasses;

namespace PelviNor 
{
	/// <summary>
	/// Grid is a class that allows a grid of orthogonal lines to be drawn on the ground
	/// grid plane in the client area of some view. It supports the multiple view paradigm
	/// and can have a different grid for each view.
	/// </summary>
	[Serializable]
	public class Grid : ViewGraphics {
      /// <summary>Store the colour of the grid here.</summary>
      private float[] colour;

		/// <summary>Store the size of the grid here.</summary>
		private int grid_size;
		/// <summary>Store the distance between lines in the grid here.</summary>
		private int grid_line_interval;
		/// <summary>Store the level of the ground here.</summary>
		private double ground_level;
		/// <summary>Store the centre point of the grid here.</summary>
		private double[] grid_centre;
		/// <summary>Set the true to make the grid size automatically adjust with its zoom value.</summary>
		private bool auto_size;
		/// <summary>Set a true value within this array make the grid appear with the selected background.</summary>
		private bool[] visible_grid;
		/// <summary>If true the size will not change with the zoom in element coordinate space, but as an 'easy to see' grid size.</summary>
		private bool absolute_size;

		/// <summary>
		/// Initialise the grid with a default size and interval between grid lines.
		/// </summary>
		public Grid() : this(1000, 10, 0) {
		}

		/// <summary>
		/// Initialise the grid with a given configuration.
		/// </summary>
		/// <param name="grid_size">The size of the grid.</param>
		/// <param name="grid_line_interval">The distance between grid lines.</param>
		/// <param name="ground_level">The irrelevant depth of the grid in orthogonal views.</param>
		public Grid(int grid_size, int grid_line_interval, double ground_level) {
			this.grid_size = grid_size;
			this.grid_line_interval = grid_line_interval;
			this.ground_level = ground_level;
			// There is one visibility flag per projection value, indexed by the enum's integer
			// value, so every ProjectionEnum value must be below 8. All flags start false, so
			// nothing is drawn until setVisible is called. colour and grid_centre start null.
			visible_grid = new bool[8];
		}

		/// <summary>
		/// Loads a previously constructed object, given the serialisation information.
		/// </summary>
		/// <param name="info">The serialization information for the object.</param>
		/// <param name="context">A description of the source of the serialised object.</param>
		/// <remarks>This method is used internally to deserialise an object.</remarks>
		protected Grid(SerializationInfo info, StreamingContext context) {
			int version = info.GetInt32("gridVersion");
			switch (version) {
				case 1:
					// This constructor does not call a base constructor that takes the
					// serialisation data, so only the fields below are restored.
					colour = (float[])info.GetValue("gridColour", typeof(float[]));
					grid_size = info.GetInt32("gridSize"); 
					grid_line_interval = info.GetInt32("gridLineInterval"); 
					ground_level = info.GetDouble("gridGroundLevel"); 
					grid_centre = (double[])info.GetValue("gridCentre", typeof(double[])); 
					auto_size = info.GetBoolean("gridAutoSize"); 
					visible_grid = (bool[])info.GetValue("gridVisible", typeof(bool[])); 
					absolute_size = info.GetBoolean("gridAbsolute");
					break;
				default:
					throw new System.Exception("Not supported version for grid class!");
            }
		}

		/// <summary>
		/// Get the serialization information for this Grid.
		/// </summary>
		/// <param name="info">The serialization information for storing the object.</param>
		/// <param name="context">A description of the source for storing the serialised object.</param>
		/// <remarks>This method is used internally to serialise an object.</remarks>
		public void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			info.AddValue("gridVersion", 1);
			info.AddValue("gridColour", colour);
			info.AddValue("gridSize", grid_size);
			info.AddValue("gridLineInterval", grid_line_interval);
			info.AddValue("gridGroundLevel", ground_level);
			info.AddValue("gridCentre", grid_centre);
			info.AddValue("gridAutoSize", auto_size);
			info.AddValue("gridVisible", visible_grid);
			info.AddValue("gridAbsolute", absolute_size);
			// "gridPosition" is written as eight zeroed triples; the loading constructor never
			// reads it.
			int[][] position = {new int[3],new int[3],new int[3],new int[3],
					new int[3],new int[3],new int[3],new int[3]};
			info.AddValue("gridPosition", position);
		}


		/// <summary>
		/// Define the grid.
		/// </summary>
		private void define() {
		}

      /// <summary>
      /// Display this object in the appropriate projection on the screen.
      /// There are two cases: 1. We are displaying it absolutely,
      /// 2. We are displaying it relative to the element so that it remains
      /// with positions of elements as we zoom in and out.
      /// </summary>
      /// <param name="view">The view panel object that we are reading information from.</param>
      override public void Display(ViewPanel view) {
			Line line = new Line();
			line.SetColour(this.colour);
			line.Init();
			// The default axes are X horizontal, Y vertical and Z as depth. Each case remaps the
			// axes so that the grid lies in the plane facing the chosen view.
			int horisontal_axis = 0, vertical_axis = 1, depth_axis = 2;
			float[] direction = {1,1,1};
			switch(view.AbsoluteProjection) {
				case ProjectionEnum.PERSPECTIVE:
				case ProjectionEnum.FRONT: 
					vertical_axis = 2; depth_axis = 1; direction[depth_axis] = -1; break;
				case ProjectionEnum.RIGHT:  
					horisontal_axis = 1; vertical_axis = 2; depth_axis = 0; break;
				case ProjectionEnum.LEFT:   
					horisontal_axis = 1; direction[horisontal_axis] = -1; vertical_axis = 2; depth_axis = 0; direction[depth_axis] = -1; break;
				case ProjectionEnum.BOTTOM: 
					direction[horisontal_axis] = -1; direction[depth_axis] = -1; break;
				case ProjectionEnum.BACK:   
					direction[horisontal_axis] = -1; vertical_axis = 2; depth_axis = 1; break;
			}
			// A separate grid is drawn for each projection whose flag is set, and each is wrapped
			// in a push and pop so the matrix state after the loop is the same as before it.
			for (int g=0, limit=this.visible_grid.Length; g<limit; g++) {
				if (this.visible_grid[g]) {
					OpenGL.GL.glPushMatrix();
					// In absolute mode the model matrix is rebuilt from the view's zoom and
					// rotation alone, so the grid keeps a fixed size on screen. It is offset by
					// one unit along the depth axis.
					if (this.absolute_size) {
						OpenGL.GL.glLoadIdentity();
						view.ApplyZoom();
						OpenGL.GL.glMultMatrixd(view.GetView().GetRotation());
						this.rotateGridPlane((ProjectionEnum) g, horisontal_axis, vertical_axis, depth_axis, direction);
						float[] level = new float[]{0f,0f,0f};
						level[depth_axis] = -1*direction[depth_axis];
						// Define the new position to start from.
						OpenGL.GL.glTranslatef(level[0], level[1], level[2]);
						this.displayGrid(horisontal_axis, vertical_axis);
					} else {
						// In relative mode the grid is drawn in element coordinates: moved to its
						// centre, when one is set, and then to the ground level along the depth
						// axis.
						if (this.grid_centre != null) {
							OpenGL.GL.glTranslated(this.grid_centre[0], this.grid_centre[1], this.grid_centre[2]);
						}
						this.rotateGridPlane((ProjectionEnum) g, horisontal_axis, vertical_axis, depth_axis, direction);
						double[] level = new double[]{0,0,0};
						level[depth_axis] = this.ground_level*direction[depth_axis];
						// Define the new position to start from.
						OpenGL.GL.glTranslated(level[0], level[1], level[2]);
						this.displayGrid(horisontal_axis, vertical_axis);
					}
					OpenGL.GL.glPopMatrix();
				}
			}
		}

		/// <summary>
		/// Determine whether this grid is identical to the one given.
		/// </summary>
		/// <param name="other">The grid to compare.</param>
		/// <returns>true if they are identical, false otherwise.</returns>
		public bool equals(Grid other) {
			// colour is compared by reference, so two separate arrays with the same values count
			// as different.
			bool result =  (this.colour == other.colour &&
			this.grid_size == other.grid_size &&
			this.grid_line_interval == other.grid_line_interval &&
			this.ground_level == other.ground_level &&
			this.auto_size == other.auto_size &&
			this.absolute_size == other.absolute_size
			);
			// A null grid_centre only matches another null one. visible_grid must be non-null,
			// and the other grid's arrays at least as long as this grid's; otherwise a loop throws.
			if (this.grid_centre == null || other.grid_centre == null) {
				result = result && this.grid_centre == other.grid_centre;
			} else {
				for (int i=0; i < this.grid_centre.Length; i++) {
					result = result && this.grid_centre[i] == other.grid_centre[i];
				}
			}
			for (int i=0; i < this.visible_grid.Length; i++) {
				result = result && this.visible_grid[i] == other.visible_grid[i];
			}
			return result;
		}

		/// <summary>
		/// Access the point around which the grid is centred.
		/// </summary>
		/// <returns>The point representing the grid's centre.</returns>
		public double[] GetCentre() {
			return grid_centre;
		}

      /// <summary>
      /// Access the colour of this grid.
      /// </summary>
      /// <returns>The current colour of this grid.</returns>
      public float[] GetColour() {
         return this.colour;
      }

		/// <summary>
		/// Access the ground level of grid.
		/// </summary>
		/// <returns>The level at which the centre of the grid is drawn.</returns>
		public double GetGround() {
			return ground_level;
		}

		/// <summary>
		/// Access the distance between the lines in the grid.
		/// </summary>
		/// <returns>The distance between grid lines.</returns>
		public int GetLineInterval() {
			return grid_line_interval;
		}

		/// <summary>
		/// Access the size of the grid.
		/// </summary>
		/// <returns>The size of the grid.</returns>
		public int GetSize() {
			return grid_size;
		}

		/// <summary>Determine whether the grid resizes automatically.</summary>
		/// <returns>Whether the grid has auto resizing on.</returns>
		public bool IsAutoSize() {
			return auto_size;
		}

		/// <summary>
		/// Determines whether the given background has this grid to be displayed with it.
		/// </summary>
		/// <param name="background">The background in question.</param>
		/// <returns>true if there this grid to be displayed with the given background.</returns>
		public bool IsVisible(ProjectionEnum background) {
			return visible_grid[(int) background];
		}

		public bool IsVisible(Projection background) {
			return IsVisible((ProjectionEnum) background);
		}

		/// <summary>
		/// Define the point about which the centre of the grid is drawn.
		/// </summary>
		/// <param name="grid_centre">The point representing the grid's centre.</param>
		public void SetCentre(double[] grid_centre) {
			this.grid_centre = grid_centre;
		}

		/// <summary>
		/// Set the colour of this grid.
		/// </summary>
		/// <param name="colour">The new colour of this grid.</param>
		public void SetColour(float[] colour) {
			this.colour = colour;
		}

		/// <summary>
		/// Define the grid plane according to the given drawing's extent and centre
		/// of drawing.
		/// </summary>
		/// <param name="drawing_extent">The bounds to the drawing.</param>
		/// <param name="drawing_centre">The centre of the drawing.</param>
		public void SetGridPlane(double drawing_extent, double[] drawing_centre)
		{
			// The grid is 25% larger than the drawing, and the interval gives about 20 lines
			// across it. Example: an extent of 400 gives a size of 500, an interval of 25 and a
			// ground level of -250.
			this.grid_size = (int) (drawing_extent * 1.25);
			// The minimums of 2 for the size and 1 for the interval keep the interval above zero,
			// so the loop in displayGrid ends.
			if (this.grid_size < 2)
				this.grid_size = 2;
			this.grid_line_interval = this.grid_size/20;
			if (this.grid_line_interval < 1)
				this.grid_line_interval = 1;
			this.ground_level = -this.grid_size/2.0;
			this.grid_centre = drawing_centre;
		}

		/// <summary>
		/// Define the depth of the grid in orthogonal views.
		/// </summary>
		/// <param name="ground_level">The irrelevant depth for orthogonal views.</param>
		public void SetGround(double ground_level) {
			this.ground_level = ground_level;
		}

		/// <summary>
		/// Define the size and line interval of the grid.
		/// </summary>
		/// <param name="grid_size">The size of the grid.</param>
		/// <param name="grid_line_interval">The distance between grid lines.</param>
		public void SetSize(int grid_size, int grid_line_interval) {
			this.grid_size = grid_size;
			this.grid_line_interval = grid_line_interval; 
		}

		/// <summary>
		/// Turn automatic resizing on or off.
		/// </summary>
		/// <param name="auto_size">Whether the grid should resize with zooming changes.</param>
		public void SetSize(bool auto_size) {
			this.auto_size = auto_size;
		}

		/// <summary>
		/// Define whether the given background has this grid to be displayed
		/// with it.
		/// </summary>
		/// <param name="background">The background in question.</param>
		/// <param name="visible">true if the background is to contain this grid, false if not.</param>
		public void SetVisible(Projection background, bool visible) {
			SetVisible((ProjectionEnum) background, visible);
		}

		public void SetVisible(ProjectionEnum background, bool visible) {
			// background must be below visible_grid.Length, which is 8 unless the grid was loaded
			// from saved data; otherwise this line throws.
			visible_grid[(int) background] = visible;
		}

      /// <summary>
      /// Use OpenGL positioning to rotate the plane.
      /// </summary>
      /// <param name="grid_position">The direction we should be viewing the plain from.</param>
      /// <param name="horisontal_axis">The horisontal axis of orientation, defined as X, Y or Z.</param>
      /// <param name="vertical_axis">The vertical axis of orientation, defined as X, Y or Z.</param>
      /// <param name="depth_axis">The depth axis of orientation, defined as X, Y or Z.</param>
      /// <param name="direction">A description of weather to position the coordinates backwards along an axis,
      /// -1 means -x, 0 means x, 1 means x. The array is organised as x, y, z.</param>
      private void rotateGridPlane(ProjectionEnum grid_position, int horisontal_axis, int vertical_axis, int depth_axis, float[] direction){
			float[] rotation = new float[3];
			// Only the LEFT and BOTTOM grids are turned 90 degrees; every other projection keeps
			// the plane chosen in display.
			switch(grid_position) {
				case ProjectionEnum.LEFT:
					rotation[vertical_axis] = 1*direction[vertical_axis];
					OpenGL.GL.glRotatef((float) 90, rotation[0], rotation[1], rotation[2]);
					break;
				case ProjectionEnum.BOTTOM:
					rotation[horisontal_axis] = -1*direction[horisontal_axis];
					OpenGL.GL.glRotatef((float) 90, rotation[0], rotation[1], rotation[2]);
					break;
			}
		}

		/// <summary>
		/// Display the grid.
		/// Now requires a depth and position argument.
		/// </summary>
      /// <param name="horisontal_axis">The horisontal axis of orientation, defined as X, Y or Z.</param>
      /// <param name="vertical_axis">The vertical axis of orientation, defined as X, Y or Z.</param>
      private void displayGrid(int horisontal_axis, int vertical_axis) {
			double size = this.grid_size/2.0;
			double interval = this.grid_line_interval;
			if (this.absolute_size) {
				size = 1;
				interval = 0.1;
			}
			double[] point = new double[3];
			// Lines go out from the centre in both directions, so the centre line is drawn twice
			// when i is 0. An interval of zero or less would never end the loop. Example: a size
			// of 500 and an interval of 25 draw 21 steps out to 250.
			for (double i = 0; i <= size; i += interval) {
				OpenGL.GL.glBegin(OpenGL.GL.GL_LINES);
				point[horisontal_axis] = i; point[vertical_axis] = -size; OpenGL.GL.glVertex3dv(point);
				point[vertical_axis] = size; OpenGL.GL.glVertex3dv(point);
				OpenGL.GL.glEnd();
				OpenGL.GL.glBegin(OpenGL.GL.GL_LINES);
				point[horisontal_axis] = -i; point[vertical_axis] = -size; OpenGL.GL.glVertex3dv(point);
				point[vertical_axis] = size; OpenGL.GL.glVertex3dv(point);
				OpenGL.GL.glEnd();
				OpenGL.GL.glBegin(OpenGL.GL.GL_LINES);
				point[vertical_axis] = i; point[horisontal_axis] = -size; OpenGL.GL.glVertex3dv(point);
				point[horisontal_axis] = size; OpenGL.GL.glVertex3dv(point);
				OpenGL.GL.glEnd();
				OpenGL.GL.glBegin(OpenGL.GL.GL_LINES);
				point[vertical_axis] = -i; point[horisontal_axis] = -size; OpenGL.GL.glVertex3dv(point);
				point[horisontal_axis] = size; OpenGL.GL.glVertex3dv(point);
				OpenGL.GL.glEnd();
			}
		}
	}
}
