using System;
using System.Collections;
using System.Runtime.Serialization;
using OpenGL;
using SyvoLia.Baseclasses;


namespace PelviNor {
	
	
	/// <summary>
	/// The bounds object represents the maximum extent of a graph, or a group
	/// of edge objects.  They may be displayed in the 3D view.
	/// </summary>
	[Serializable()]
	public class Bounds : DisplayGraphics, ISerializable {
		private double padding;
		private double thickness;
		private bool plastic;
		
		/// <summary>The kind of highlight (2, 3: intersections) and how Padding is measured.</summary>
		public int ViewType, SizeType;

		public double Padding {
			get { return padding; }
			set { padding = value; }
		}

		/// <summary>
		/// Construct a 3D bounds object.
		/// </summary>
		public Bounds() {
			// Without padding the box would lie on the view's clipping plane.
			padding = 0;
		}
		
		/// <summary>
		/// Construct a 2D bounds object.
		/// </summary>
		public Bounds(double padding) {
			this.padding = padding;
			// Only the 2D form turns lighting off.
			SetLight(false);
		}
		
		/// <summary>
		/// Construct a bounds object of fixed width and height.
		/// </summary>
		public Bounds(double width, double height, bool plastic) {
			padding = width;
			thickness = height;
			this.plastic = plastic;
		}
		
		/// <summary>
		/// Deserialisation constructor.
		/// </summary>
		protected Bounds(SerializationInfo info, StreamingContext context)
					: base(info, context) {
			int version = info.GetInt32("bndsVersion");
			switch (version) {
			case 1:
				padding = info.GetDouble("padding");
				thickness = info.GetDouble("thickness");
				plastic = info.GetBoolean("plastic");
				break;
			default:
				throw new Exception(
							"Not supported version for bounds class!");
			}
		}
		
		/// <summary>
		/// Get the serialisable data for this object.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
			info.AddValue("bndsVersion", 1);
			info.AddValue("padding", padding);
			info.AddValue("thickness", thickness);
			info.AddValue("plastic", plastic);
		}
		
	//----------------------------------------------------
	// Drawing methods
	//----------------------------------------------------
		
		/// <summary>
		/// Draw the bounds of a whole graph.
		/// </summary>
		public override void Display(ArrayList edges) {
			Section parse = new Section(null, null);
			parse.SetGraph(edges);
			double[][] mark = parse.GetBounds();
			double[] anchor = null;
			double[] apex = null;
			// An empty graph yields a padded box around the origin.
			if (mark == null) {
				anchor = new double[]{0, 0, 0};
				apex = new double[]{0, 0, 0};
			} else {
				anchor = mark[0];
				apex = mark[1];
			}
			// Slightly outside the bounds so not on 3D view clipping plane
			for (int a = 0; a < 3; a++) {
				// These are the arrays returned by getBounds and are changed in place.
				anchor[a] -= padding;
				apex[a] += padding;
			}
			DrawBounds(anchor, apex);
		}
		
		/// <summary>
		/// Draw the bounds of an edge path.
		/// </summary>
		public override void Display(Edge path) {
			double[] anchor = new double[]{0, 0, 0};
			double[] apex = new double[]{0, 0, 0};
			double[] begin = path.begin.coord;
			double[] end = path.end.coord;
			// Plastic bounds draw nothing for single edges.
			if (plastic) {
				return;
			}
			// Slightly outside the bounds so not on 3D view clipping plane
			for (int a = 0; a < 3; a++) {
				// Sorting each axis lets the box be built whatever direction the edge runs.
				if (begin[a] < end[a]) {
					anchor[a] = begin[a] - padding;
					apex[a] = end[a] + padding;
				} else {
					anchor[a] = end[a] - padding;
					apex[a] = begin[a] + padding;
				}
			}
			DrawBounds(anchor, apex);
		}
		
		/// <summary>
		/// Draw the bounds of a junction.
		/// </summary>
		public override void Display(Vertex gate) {
			// Eight corners, three values each; the index bits choose x, y and z in that order,
			// low or high.
			double[] bounds = new double[]{
				gate.coord[0] - padding, gate.coord[1] - padding,
				gate.coord[2] - padding, gate.coord[0] - padding,
				gate.coord[1] - padding, gate.coord[2] + padding,
				gate.coord[0] - padding, gate.coord[1] + padding,
				gate.coord[2] - padding, gate.coord[0] - padding,
				gate.coord[1] + padding, gate.coord[2] + padding,
				gate.coord[0] + padding, gate.coord[1] - padding,
				gate.coord[2] - padding, gate.coord[0] + padding,
				gate.coord[1] - padding, gate.coord[2] + padding,
				gate.coord[0] + padding, gate.coord[1] + padding,
				gate.coord[2] - padding, gate.coord[0] + padding,
				gate.coord[1] + padding, gate.coord[2] + padding
			};
			
			DrawBounds(bounds);
		}
		
		/// <summary>
		/// Draw a list of vertices
		/// </summary>
		public override void DrawList(ArrayList list) {
			// List should have two objects in it - anchor and apex.
			double[] anchor = ((Vertex) list[0]).coord;
			double[] apex = ((Vertex) list[1]).coord;
			DrawBounds(anchor, apex);
		}
		
		
	//----------------------------------------------------
	// Class utility methods
	//----------------------------------------------------
		
		/// <summary>
		/// Compare another profile with this one.
		/// </summary>
		public override bool equals(DisplayGraphics profile) {
			return (profile is Bounds) &&
						((Bounds) profile).padding == padding;
		}
		
		/// <summary>
		/// Generate a drawable list of vertices from a list of edges.  This
		/// will be stored and re-drawn periodically until something else
		/// happens.
		/// </summary>
		public override ArrayList GenerateList(ArrayList edges) {
			ArrayList control = new ArrayList();
			
			// Reuses the section calculation class, for ease
			Section parse = new Section(null, null);
			parse.SetGraph(edges);
			double[][] mark = parse.GetBounds();
			// An empty graph yields a padded box around the origin, as in display.
			double[] anchor = (mark == null) ? new double[]{0, 0, 0} : mark[0];
			double[] apex = (mark == null) ? new double[]{0, 0, 0} : mark[1];
			// Slightly outside the bounds so not on 3D view clipping plane
			for (int a = 0; a < 3; a++) {
				anchor[a] -= padding;
				apex[a] += padding;
			}
			
			Vertex v1 = new Vertex(anchor);
			Vertex v2 = new Vertex(apex);
			control.Add(v1);
			control.Add(v2);
			
			return control;
		}
		
		
		
		/// <summary>
		/// Given the eight corner vertices of a cuboid, draw the bounds object.
		/// </summary>
		protected void DrawBounds(double[] vertices) {
			// Corner index n starts at value n * 3 in the flat array.
			DrawFace(vertices, new int[]{0, 1, 3, 2});
			DrawFace(vertices, new int[]{1, 5, 7, 3});
			DrawFace(vertices, new int[]{4, 6, 7, 5});
			DrawFace(vertices, new int[]{0, 2, 6, 4});
			DrawFace(vertices, new int[]{0, 4, 5, 1});
			DrawFace(vertices, new int[]{2, 3, 7, 6});
			
			GL.glBegin(GL.GL_LINES);
			// These four lines join each corner to the one diagonally opposite.
			GL.glVertex3d(vertices[0], vertices[1], vertices[2]);
			GL.glVertex3d(vertices[21], vertices[22], vertices[23]);
			GL.glVertex3d(vertices[3], vertices[4], vertices[5]);
			GL.glVertex3d(vertices[18], vertices[19], vertices[20]);
			GL.glVertex3d(vertices[6], vertices[7], vertices[8]);
			GL.glVertex3d(vertices[15], vertices[16], vertices[17]);
			GL.glVertex3d(vertices[9], vertices[10], vertices[11]);
			GL.glVertex3d(vertices[12], vertices[13], vertices[14]);
			GL.glEnd();
		}
		
		/// <summary>
		/// Draw a single preset face from a cuboid.
		/// </summary>
		protected void DrawFace(double[] vertices, int[] face) {
			GL.glBegin(GL.GL_LINE_LOOP);
			for (int f = 0; f < face.Length; f++) {
				int v = face[f] * 3;
				GL.glVertex3d(vertices[v], vertices[v + 1], vertices[v + 2]);
			}
			GL.glEnd();
		}
		
		/// <summary>
		/// Given two sets of coordinates, draw the bounds of a cuboid.
		/// </summary>
		protected void DrawBounds(double[] anchor, double[] extent) {
			// Pairs of vertices make twelve separate segments, one per cuboid edge.
			GL.glBegin(GL.GL_LINES);
			GL.glVertex3d(anchor[0], anchor[1], anchor[2]);
			GL.glVertex3d(anchor[0], anchor[1], extent[2]);
			GL.glVertex3d(anchor[0], anchor[1], extent[2]);
			GL.glVertex3d(anchor[0], extent[1], extent[2]);
			GL.glVertex3d(anchor[0], extent[1], extent[2]);
			GL.glVertex3d(anchor[0], extent[1], anchor[2]);
			GL.glVertex3d(extent[0], anchor[1], anchor[2]);
			GL.glVertex3d(anchor[0], anchor[1], anchor[2]);
			GL.glVertex3d(anchor[0], anchor[1], anchor[2]);
			GL.glVertex3d(anchor[0], extent[1], anchor[2]);
			GL.glVertex3d(anchor[0], extent[1], anchor[2]);
			GL.glVertex3d(extent[0], extent[1], anchor[2]);
			GL.glVertex3d(extent[0], anchor[1], extent[2]);
			GL.glVertex3d(extent[0], anchor[1], anchor[2]);
			GL.glVertex3d(extent[0], anchor[1], anchor[2]);
			GL.glVertex3d(extent[0], extent[1], anchor[2]);
			GL.glVertex3d(extent[0], extent[1], anchor[2]);
			GL.glVertex3d(extent[0], extent[1], extent[2]);
			GL.glVertex3d(anchor[0], anchor[1], extent[2]);
			GL.glVertex3d(extent[0], anchor[1], extent[2]);
			GL.glVertex3d(extent[0], anchor[1], extent[2]);
			GL.glVertex3d(extent[0], extent[1], extent[2]);
			GL.glVertex3d(extent[0], extent[1], extent[2]);
			GL.glVertex3d(anchor[0], extent[1], extent[2]);
			GL.glEnd();
		}
	}
}
