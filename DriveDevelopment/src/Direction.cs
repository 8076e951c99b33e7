using System;
using System.Collections;

using PelviNor;
using OpenGL;
using SyvoLia.Baseclasses;

namespace DriveDevelopment
{

	/// <summary>
	/// Direction markers is used to mark two possible directions to external
	/// elements in a view port. Typically, direction markers is used to specify
	/// the start/stop position of a graph. This way of "directioning" a graph is
	/// mostly used in section types that are "undirected".
	/// Outlined the direction marker suggest the direction away from former graph
	/// position.
	/// </summary>
	[Serializable]
	public class Direction : ViewGraphics
	{
		private double[][] def;

		private double scalar;
		private double relative_size = 0.02;		
		private bool show_on_subsections;
		private Line lines;

		public bool Selected;		

		/// <summary>
		/// Create direction marker.
		/// </summary>
		/// <param name="width">The width of the direction marker</param>
		public Direction(double width) {
			this.scalar = width/2;
			this.lines = new Line();
			this.Selected = false; 
			define();
		}

		/// <summary>
		/// Arrowhead outline in marker units: tip at the origin, barbs at x = -3, y = ±1, notch at
		/// x = -2; scaled by scalar when drawn.
		/// </summary>
		private void define() {
			//Init
			def = new double[4][];
			def[0] = new double[]{-3, -1, 0};
			def[1] = VectorSpace.origin;
			def[2] = new double[]{-3, 1, 0};
			def[3] = new double[]{-2, 0, 0};
		}

		/// <summary>
		/// Displays direction marks for a view port, i.e. draw them on
		/// the view port GL context.
		/// </summary>
		/// <param name="view">View port context to display on</param>
		public override void Display(ViewPanel view) {	

			ArrayList sections;
			if (this.Selected) {
				sections = view.GetGraph().GetSelection().GetSections();
			}
			else {
				sections = view.GetGraph().GetSections();
			}

			GraphIterator iter = GraphIterator.DepthFirstSearch();
			if ( IsRelative() ) {
				// In relative mode the size follows the view factor, so markers keep the same
				// screen size when zooming; e.g. 0.02 with a view factor of 0.5 gives scalar 0.04.
				scalar = relative_size / view.getViewFactor();
			}

			for (int i = sections.Count, j = 0; j < i; j++) {
				Section section = (Section)sections[j];
				if (section.Visible && section is DevelopmentSection) {
				    DevelopmentSection development = (DevelopmentSection)section;
				    lines.Init();
				    if ( show_on_subsections && development.IsSegmented() ) {
					    ArrayList sub_sections = development.GetSegments();
					    for (int k = sub_sections.Count, l = 0; l < k; l++) {
						    // Mark open ends only
						    DevelopmentSection sub_section = (DevelopmentSection)sub_sections[l];
						    // A marker is drawn for every edge at the start vertex that belongs to
						    // this section and is on no layer or a visible layer.
						    Vertex position = sub_section.GetStartpoint();
						    ArrayList graph = position.connections;
						    for (int m = 0; m < graph.Count; m++) {
							    Edge e = (Edge)graph[m];
							    if ( sub_section.GetGraph().Contains(e) && (e.GetLayer() == null || e.GetLayer().IsVisible() ) ) {
								    Vertex heading = iter.NextVertex(position, e);
								    paintMarker(sub_section, position, heading);
							    }
						    }
					    }
				    }
				    else {
					    Vertex position = development.GetStartpoint();
					    ArrayList graph = position.connections;
					    for (int m = 0; m < graph.Count; m++) {
						    Edge e = (Edge)graph[m];
						    if (!this.Selected) {
							    if (section.Contains(e) && (e.GetLayer() == null || e.GetLayer().IsVisible()) ) {
								    Vertex heading = iter.NextVertex(position, e);
								    paintMarker(development, position, heading);
							    }
						    }
						    else {
							    if ( section.GetGraph().Contains(e) && (e.GetLayer() == null || e.GetLayer().IsVisible() ) ) {
								    Vertex heading = iter.NextVertex(position, e);
								    paintMarker(development, position, heading);
							    }
						    }
					    }
				    }
			    }
			}
		}

		private void paintMarker(DevelopmentSection section, Vertex position, Vertex heading) {
			// Undirected sections get markers both ways; directed ones get one marker, pointing
			// back toward the start when reversed.
			if ( !section.IsDirected() || !section.IsReversed() ) {
				paintMarker(position, heading);
			}
			if ( !section.IsDirected() || section.IsReversed() ) {
				paintMarker(heading, position);
			}
		}

		private void paintMarker(Vertex p1, Vertex p2) {

			// Transform matrix for line strip
			GL.glPushMatrix();
			SetPosition(p1, p2); // define current transformation
			GL.glScaled(scalar, scalar, scalar);
			lines.DrawLineStrip(def);
			// Pop the transformation to default state
			GL.glPopMatrix();
		}

		private void SetPosition(Vertex base_pos, Vertex direction) {
			// The marker is placed at the midpoint of the edge, not at the start vertex.
			double[] translation = math.CentrePoint(base_pos.coord, direction.coord);
			double[] z_axis = VectorSpace.z_axis;
			double[] y_axis = math.Neg(VectorSpace.y_axis);
			double[] vector = math.Sub(direction.coord, base_pos.coord);
			double[] vector2D = math.Project(vector, 2);
			// The angle to the x axis is only 0 to 180 degrees, so a negative y component turns it
			// into 360 minus that angle, covering the full turn.
			double rotate = math.Degree(math.Angle(vector2D, VectorSpace.x_axis));
			if (vector[1] < 0) {
				rotate = 360-rotate;
			}

			// Elevation above the horizontal plane: 90 minus the angle to the z axis, e.g. 0 for a
			// level edge and 90 for a vertical one.
			double tilt = 90-math.Degree(math.Angle(vector, z_axis));
			// Order matters: translate, then yaw about z, then tilt about negative y, so the tilt
			// is applied in the marker's own frame.
			GL.glTranslated(translation[0], translation[1], translation[2]);
			GL.glRotated(rotate, z_axis[0], z_axis[1], z_axis[2]);
			GL.glRotated(tilt, y_axis[0], y_axis[1], y_axis[2]);
		}

		/// <summary>
		/// Returns true if the direction markers should be displayed for
		/// subsections, even if main section has subsections of its own.
		/// </summary>
		/// <returns>True if on subsections</returns>
		public bool DisplayOnSubsections() {
			return show_on_subsections;
		}

		/// <summary>
		/// Invokes direction markers to be displayed for
		/// subsections, even if main section has subsections of its own.
		/// </summary>
		/// <param name="subsections">True to show on subsections</param>
		public void DisplayOnSubsections(bool subsections) {
			this.show_on_subsections = subsections;
		}

		/// <summary>
		/// Returns the current colour of the direction markers.
		/// </summary>
		/// <returns>The current colour of the direction makers</returns>
		public float[] GetColour() {
			return lines.GetColour();
		}

		/// <summary>
		/// Gets the "width" of the direction marker in some views.
		/// </summary>
		/// <returns>The width</returns>
		public double GetSize() {
			// Fixed width is stored halved in scalar, so it is doubled back here.
			if ( IsRelative() )
				return this.relative_size;
			else
				return scalar*2;
		}

		/// <summary>
		/// Tells if direction marker is relative to view factor.
		/// </summary>
		/// <returns>True if relative</returns>
		public bool IsRelative() {
			// A relative size of zero or less switches to fixed size, which is how setFixedSize
			// turns relative mode off.
			return this.relative_size > 0;
		}

		/// <summary>
		/// Sets the colour of the direction markers.
		/// </summary>
		/// <param name="colour">An original colour</param>
		public void SetColour(float[] colour) {
			lines.SetColour(colour);
		}

		public void SetFixedSize(double width) {
			this.scalar = width/2;
			this.relative_size = 0;
		}

		public void SetRelativeSize(double width) {
			this.relative_size = width;
		}
		
	}
}
