using System;
using System.Collections;
using System.Runtime.Serialization;
using OpenGL;

namespace SyvoLia.Baseclasses{
	
	
	/// <summary>
	/// An extrusion is an abstract profile that can be displayed in a 3D graph.
	/// </summary>
	[Serializable()]
	public class Extrusion : DisplayGraphics {

		/// <summary>
		/// The cross-section to extrude.
		/// </summary>
		protected Vertex[] enclosure;
		
		/// <summary>
		/// When true, the extrusion is a filled polygon.  Otherwise, it is an
		/// outline polygon.
		/// </summary>
		private bool polygon;
		
		
		/// <summary>
		/// Construct a new extrusion in a given cross-section orientation.
		/// </summary>
		protected Extrusion(Vertex[] cross_section) {
			// The array is kept, not copied, so later changes to the caller's vertices show in
			// this extrusion.
			enclosure = cross_section;
		}
		
		/// <summary>
		/// Construct a vertically oriented extrusion.  The default orientation
		/// is in the y-axis.
		/// </summary>
		protected Extrusion(double width, double height) {
			double off = width / 2;
			// Both branches list the corners so that the winding stays the same when height is
			// negative; the rectangle spans from the base line to height, centred on zero in x.
			if (height > 0) {
				enclosure = new Vertex[]{
					new Vertex(off, 0, 0),
					new Vertex(off, height, 0),
					new Vertex(-off, height, 0),
					new Vertex(-off, 0, 0)
				};
			} else {
				enclosure = new Vertex[]{
					new Vertex(off, height, 0),
					new Vertex(off, 0, 0),
					new Vertex(-off, 0, 0),
					new Vertex(-off, height, 0)
				};
			}
		}
		
		/// <summary>
		/// Copy constructor.
		/// </summary>
		protected Extrusion(Extrusion extr) : this(extr.GetCrossSection()) {
			// Translucency is restored first because SetOpacity(true) already turns fill on; only
			// an opaque source needs setFill.
			SetColour(extr.GetColour());
			if (extr.Blend()) {
				SetOpacity(true);
			} else if (extr.polygon) {
				SetFill(true);
			}
		}
		
		/// <summary>
		/// Deserialisation constructor.
		/// </summary>
		protected Extrusion(SerializationInfo info, StreamingContext context)
					: base(info, context) {
			// A SerializationException, such as when a key is absent, leaves enclosure null and
			// polygon false rather than failing the load.
			try {
				int version = info.GetInt32("extrVersion");
				switch (version) {
				case 1:
					enclosure = (Vertex[]) info.GetValue("enclosure",
								typeof(Vertex[]));
					break;
				case 2:
					enclosure = (Vertex[]) info.GetValue("enclosure",
								typeof(Vertex[]));
					// Version 1 data has no fill flag, so polygon keeps its default of false.
					polygon = info.GetBoolean("extrPolygon");
					break;
				default:
					throw new Exception(
								"Not supported version for extrusion class!");
				}
			} catch (SerializationException) {
				// Do nothing
			}
		}
		
		/// <summary>
		/// Get the data that needs to be serialised.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
			// Written as version 2; the reading constructor must keep accepting 1 for older saved
			// shapes.
			info.AddValue("extrVersion", 2);
			info.AddValue("enclosure", enclosure);
			info.AddValue("extrPolygon", polygon);
		}
		
	//----------------------------------------------------
	// Drawing methods
	//----------------------------------------------------
		
		/// <summary>
		/// Draw an edge between two vertices.
		/// </summary>
		public override void Display(Edge e) {
			// Hidden edges are still drawn when longer than one unit.
			if (e.IsVisible() || e.LongerThan(1.0, true)) {
				double[] prec = preceding(e);
				double[] b = e.begin.coord;
				double[] prev = null;
				// A reference comparison: preceding returns the begin coordinate itself when no
				// edge comes before, which marks an open start.
				if (b != prec) {
					prev = math.Sub(b, prec);
					// Direction vectors are projected to two dimensions so the join turns only
					// about the vertical axis.
					prev = math.Project(prev, 2);
					prev = math.Normalise(prev);
				}
				
				double[] e1 = e.end.coord;
				double[] next = subsequent(e);
				double[] nxt = null;
				if (e1 != next) {
					nxt = math.Sub(next, e1);
					nxt = math.Project(nxt, 2);
					nxt = math.Normalise(nxt);
				}
				
				double[] curr = math.Sub(e1, b);
				// An edge with no neighbours keeps its full 3D direction unnormalised.
				if ((prev != null) || (nxt != null)) {
					curr = math.Project(curr, 2);
					curr = math.Normalise(curr);
				}
				
				double[] turnL = orthogonalVector(prev, curr);
				double[] turnR = orthogonalVector(curr, nxt);
				double[][] area1 = crossSection(b, turnL);
				double[][] area2 = crossSection(e1, turnR);
				// An open end is capped; the start cap is reversed so both caps face outward.
				if (prev == null) {
					DrawProfile(Invert(area1));
				}
				if (nxt == null) {
					DrawProfile(area2);
				}
				DrawIntermediate(area1, area2);
			}
		}
		
		/// <summary>
		/// Draw a junction between three edges.
		/// </summary>
		public override void Display(Vertex v) {
			// Exactly two connections form a bend drawn as one mitred profile; any other count
			// draws one upright profile per visible edge.
			int ccount = v.connections.Count;
			if (ccount == 2) {
				double[] begin = connecting(v, 0);
				double[] join = v.coord;
				double[] end = connecting(v, 1);
				double[] prev = null;
				if (begin != join) {
					prev = math.Normalise(math.Sub(join, begin));
				}
				double[] next = null;
				if (end != join) {
					next = math.Normalise(math.Sub(end, join));
				}
				double[] turn = orthogonalVector(prev, next);
				double[][] area = crossSection(join, turn);
				DrawProfile(area);
				
			} else {
				for (int n = 0; n < ccount; n++) {
					Edge e = (Edge) v.connections[n];
					if (e.IsVisible()) {
						double[] a1 = connecting(v, n);
						double[] a2 = v.coord;
						// Every profile is placed at the junction itself, oriented by that edge's
						// direction.
						double[] align = v.coord;
						double[] turn = orthogonalVector(
									math.Sub(a2, a1), null);
						double[][] area = crossSection(align, turn);
						DrawProfile(area);
					}
				}
			}
		}
		
		/// <summary>
		/// Draw a composite object, consisting of an extrusion per edge, and
		/// a vertical join between each edge, composed of minimal face pairs.
		/// </summary>
		public override void DrawList(ArrayList list) {
			int lcount = list.Count;
			// The list holds faces in start/end pairs as built by generateList, so its length must
			// be even.
			for (int n = 0; n < lcount; n += 2) {
				Face faceL = (Face) list[n];
				// A predecessor on a face marks an end cap to draw before the side walls.
				if (faceL.predecessor != null) {
					DrawProfile(((Face) faceL.predecessor).GetCoordinates());
				}
				Face faceR = (Face) list[n + 1];
				if (faceR.predecessor != null) {
					DrawProfile(((Face) faceR.predecessor).GetCoordinates());
				}
				DrawIntermediate(faceL.GetCoordinates(),
							faceR.GetCoordinates());
			}
		}
		
		
	//----------------------------------------------------
	// Class utility methods
	//----------------------------------------------------
		
		/// <summary>
		/// Compare another profile with this one.
		/// </summary>
		public override bool equals(DisplayGraphics profile) {
			if (!(profile is Extrusion)) {
				return false;
			}
			Extrusion extr = (Extrusion) profile;
			int align = enclosure.Length;
			// Comparison covers fill, blend and every cross-section vertex, but not colour.
			if ((extr.polygon != polygon) || (extr.Blend() != Blend()) ||
						(extr.enclosure.Length != align)) {
				return false;
			}
			
			for (int n = 0; n < align; n++) {
				if (!extr.enclosure[n].equals(enclosure[n])) {
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Split an edge graphic into a vertically connected series of
		/// joint edges, each comprising two faces of minimal edges.
		/// </summary>
		public override ArrayList GenerateList(ArrayList edges) {
			ArrayList list = new ArrayList();
			int ecount = edges.Count;
			for (int n = 0; n < ecount; n++) {
				if (edges[n] is Edge) {
					Edge e = (Edge) edges[n];
					if (e.IsVisible()) {
						double[] prec = preceding(e);
						double[] b = e.begin.coord;
						double[] prev = null;
						if (b != prec) {
							prev = math.Sub(b, prec);
							prev = math.Project(prev, 2);
							prev = math.Normalise(prev);
						}
						
						double[] e1 = e.end.coord;
						double[] next = subsequent(e);
						double[] nxt = null;
						if (e1 != next) {
							nxt = math.Sub(next, e1);
							nxt = math.Project(nxt, 2);
							nxt = math.Normalise(nxt);
						}
						
						double[] curr = math.Sub(e1, b);
						if ((prev != null) || (nxt != null)) {
							curr = math.Project(curr, 2);
							curr = math.Normalise(curr);
						}
						
						double[] turnL = orthogonalVector(prev, curr);
						double[] turnR = orthogonalVector(curr, nxt);
						double[][] area1 = crossSection(b, turnL);
						double[][] area2 = crossSection(e1, turnR);
						
						Face face = Face.CreateFromCoordinates(area1);
						list.Add(face);
						if (prev == null) {
							face.predecessor = Face.CreateFromCoordinates(
										Invert(area1));
						}
						face = Face.CreateFromCoordinates(area2);
						list.Add(face);
						if (nxt == null) {
							// A face that is its own predecessor marks an end cap drawn
							// unreversed.
							face.predecessor = face;
						}
					}
				}
			}
			return list;
		}
		
		/// <summary>
		/// Get the cross-section of the extrusion.
		/// </summary>
		public Vertex[] GetCrossSection() {
			return enclosure;
		}
		
	//----------------------------------------------------
	// Piping methods
	//----------------------------------------------------
		
		/// <summary>
		/// Set the polygon filling of the extrusion.
		/// </summary>
		public bool GetFill() {
			return polygon;
		}

		public void SetFill(bool solid_polygon) {
			polygon = solid_polygon;
			// Lighting follows fill, and setting fill always clears blending.
			SetLight(solid_polygon);
			SetBlend(false);
		}
		
		/// <summary>
		/// Set the opacity of the extrusion.  False by default
		/// any translucent setting will include polygon filling.
		/// </summary>
		public void SetOpacity(bool translucent) {
			if (translucent) {
				SetFill(translucent);
			}
			SetBlend(translucent);
		}
		
	//----------------------------------------------------
	// Drawing utility methods
	//----------------------------------------------------
		
		/// <summary>
		/// Compose a vector between two other two vectors.
		/// </summary>
		private double[] orthogonalVector(double[] v1, double[] v2) {
			if (v1 == null) {
				return math.Orthogonal(VectorSpace.z_axis, v2);
			} else if (v2 == null) {
				return math.Orthogonal(VectorSpace.z_axis, v1);
			}
			double[] v = math.Add(v1, v2);
			// Nearly opposite directions sum to almost zero, so the mitre cannot be found and the
			// first direction is used.
			if (math.Abs(v) < 0.1) {
				return math.Orthogonal(VectorSpace.z_axis, v1);
			}
			v = math.Normalise(v);
			
			// same angle between both vectors...
			double angle = math.Angle(v1, v);
			// the scale required for the other vectors...
			double scale = 1.0 / Math.Cos(angle);
			
			v = math.Orthogonal(VectorSpace.z_axis, v);
			v = math.Mul(v, scale);
			return v;
		}
		
		/// <summary>
		/// Generate the cross section given a point and orthogonal vector.
		/// </summary>
		private double[][] crossSection(double[] point, double[] ortho) {
			int ecount = enclosure.Length;
			double[][] area = new double[ecount][];
			for (int n = 0; n < ecount; n++) {
				// Each cross-section vertex is mapped from profile space onto the plane given by
				// ortho and the up vector, placed at point.
				area[n] = math.Unproject(enclosure[n].coord,
							ortho, upvector, point);
			}
			return area;
		}
		
		/// <summary>
		/// Invert a set of vertex coordinates by swapping the first for the
		/// last, the second for the last but one, etc.
		/// </summary>
		protected double[][] Invert(double[][] vertices) {
			int vcount = vertices.Length;
			double[][] areai = new double[vcount][];
			for (int n = 0; n < vcount; n++) {
				// Returns references to the same coordinate arrays in reverse order, not copies.
				areai[n] = vertices[vcount - (n + 1)];
			}
			return areai;
		}
		
		
		
		/// <summary>
		/// Draw an extrusion given an cross-section area of vertices in the
		/// X/Z plane.
		/// </summary>
		protected void DrawProfile(double[][] vertices) {
			if (polygon) {
				DrawFace(vertices);
			} else {
				DrawLineStrip(vertices);
			}
		}
		
		/// <summary>
		/// Draw an extrusion given two cross-section areas of vertices in the
		/// X/Z plane.  Square off the profile by connecting each corresponding
		/// vertex.
		/// </summary>
		protected void DrawIntermediate(double[][] area1, double[][] area2) {
			int vcount = area1.Length;
			if (polygon) {
				// prev trails n by one and starts at the last vertex, so the final quad closes the
				// loop back to the first vertex.
				int prev = vcount - 1;
				for (int n = 0; n < vcount; n++) {
					DrawFace(new double[][]{
						area1[prev], area1[n], area2[n], area2[prev]});
					prev = n;
				}
				// Save the colour at the moment, shade edges slightly lighter
				float[] save = GetCurrentColour();
				// Outlines are drawn ten percent lighter so they stand out against the filled
				// faces, then the saved colour is restored.
				float[] edges = LightenBy(save, 10f / 100);
				Display(edges);
				DrawLineStrip(area1);
				DrawLineStrip(area2);
				Display(save);
				
			} else {
				for (int c = 0; c < vcount; c++) {
					DrawLine(area1[c], area2[c]);
				}
			}
		}
		
		/// <summary>
		/// Draw a solid extrusion.
		/// </summary>
		private void drawSolid(double[][] area1, double[][] area2) {
			int len = area1.Length;
			DrawLineStrip(area1);
			DrawLineStrip(area2);
			for (int c = 0; c < len; c++) {
				DrawLine(area1[c], area2[c]);
			}
		}
	}
}
