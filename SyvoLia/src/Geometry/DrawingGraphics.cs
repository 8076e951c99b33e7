using System;
using System.Runtime.Serialization;
using System.Collections;
using Framework.Serialization;
using OpenGL;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// This is the base class for all drawing objects.
	/// </summary>
	[Serializable]
	public abstract class DrawingGraphics : ColouredGraphics
	{
		#region Variables
		/// <summary>
		/// The visibility of the normals for this object.
		/// </summary>
		private bool visible_normals;

		/// <summary>
		/// The colour of the normals.
		/// </summary>
		public static float[] red = { 1f, 0f, 0f, 1f };

		/// <summary>
		/// The coordinate system used for drawing.
		/// </summary>
		protected VectorTransforms math = VectorSpace.LinearAlgebra();
		#endregion

		#region Constructors
		public DrawingGraphics() {}

		/// <summary>
		/// A stream from before versioning has no "dgrVersion"; the lookup throws, the catch leaves
		/// ver at 0, and normals default to hidden.
		/// </summary>
		protected DrawingGraphics(SerializationInfo info, StreamingContext context) 
			: base(info, context)
		{
			int ver = 0;
			try {
				ver = info.GetInt32("dgrVersion");
			} catch {}
			switch(ver) {
				case 0:
					visible_normals = false;
					break;
				case 1:
					visible_normals = info.GetBoolean("normals");
					break;
				case 2:
					byte[] data = (byte[])info.GetValue("dobdata", typeof(byte[]));
					SerializationReader reader = new SerializationReader(data);
					Deserialize (reader, null);
					reader.Close();
					break;
				default:
					throw new Exception("Not supported version for " +
						"DrawingGraphics class!");
			}

		}

		/// <summary>
		/// The base writes its own data first, under separate keys, so both parts sit side by side
		/// in the same info.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, 
			StreamingContext context) 
		{
			base.GetObjectData(info, context);

			info.AddValue("dgrVersion", 2);
			SerializationWriter writer = new SerializationWriter();
			Serialize (writer, null);
			info.AddValue("dobdata", writer.ToArray());
			writer.Close();
		}
		#endregion

		#region Drawing
		/// <summary>
		/// Draws a face between the specified triangle vertices. The vertices
		/// given here will be either the COMPLETE list of coordinates
		/// in a face, or the lower resolution triangle coordinates.
		/// </summary>
		/// <param name="vertices">The coordinates in the face.</param>
		public void DrawFace(double[][] vertices) {
			int no = vertices.Length;
			if(no < 3) return;
			// Only the first three vertices give the normal, so the face is taken as flat and its
			// winding sets the normal's direction.
			if(Lights()) {
				// Calculate normal if this object uses lights:
				double[] normal = math.Normal(
					vertices[0], vertices[1], vertices[2]);

				// Draw the triangle:
				GL.glBegin(GL.GL_TRIANGLE_FAN);
				GL.glNormal3dv(normal);
				loopVertices(vertices);
				GL.glEnd();

				// Draw a normal too if visible normals is on:
				if(visible_normals) {
					// Saves the current colour so that the red normal line does not tint the faces
					// drawn after it.
					float[] colours = GetCurrentColour();
					Display(red);
					// The normal is drawn from the second vertex with a length of 15 times the
					// vector returned by math.normal.
					DrawLine(vertices[1], 
						math.Add(vertices[1], math.Mul(normal, 15.0)));
					Display(colours);
				}
			} else {
				// Draw without Normal (if this type is not affected
				// by light):
				GL.glBegin(GL.GL_TRIANGLE_FAN);
				loopVertices(vertices);
				GL.glEnd();
			}
		}

		/// <summary>
		/// Draws a line between the specified points.
		/// </summary>
		/// <param name="from">Starting point.</param>
		/// <param name="to">End point.</param>
		public void DrawLine(double[] from, double[] to) {
			GL.glBegin(GL.GL_LINES);
			GL.glVertex3dv(from);
			GL.glVertex3dv(to);
			GL.glEnd();
		}

		/// <summary>
		/// Draws a line strip between the specified points.
		/// </summary>
		/// <param name="vertices">The vertices.</param>
		public void DrawLineStrip(double[][] vertices) {
			GL.glBegin(GL.GL_LINE_STRIP);
			loopVertices(vertices);
			GL.glEnd();
		}
	
		/// <summary>
		/// Draws a line strip between the specified points.
		/// </summary>
		/// <param name="vertices">The vertices.</param>
		public void DrawLineStrip(double[] vertices) {
			GL.glBegin(GL.GL_LINE_STRIP);
			// Reads a flat x,y,z array; any trailing one or two values that do not form a full
			// point are skipped.
			int numVert = vertices.Length / 3;
			for(int i=0; i<numVert; i++) {
				int c = i*3;
				GL.glVertex3d(vertices[c], vertices[c+1], vertices[c+2]);
			}
			GL.glEnd();
		}

		/// <summary>
		/// Draws all objects in the list.
		/// </summary>
		/// <param name="list">An arraylist of objects.</param>
		public virtual void DrawList(ArrayList list) {
			int count = list.Count;
			for(int i=0; i<count; i++) {
				// Every entry must be a Graph or the cast throws; entries that are neither an Edge
				// nor a Face are skipped.
				Graph g = (Graph)list[i];
				if(g is Edge) {
					Edge e = (Edge)g;
					DrawLine(e.begin.coord, e.end.coord);
				}
				else if (g is Face) {
					Face f = (Face)g;
					DrawFace(f.GetCoordinates());
				}
			}
		}
		#endregion

		/// <summary>
		/// Loops through the coordinates and draws these.
		/// </summary>
		/// <param name="vertices">The vertices.</param>
		private void loopVertices(double[][] vertices) {
			int count = vertices.Length;
			for(int i=0; i<count; i++)  {
				GL.glVertex3dv(vertices[i]);
			}
		}

		#region queries
		/// <summary>
		/// Sets whether normals are drawn or not.
		/// </summary>
		/// <param name="visible">if set to <c>true</c> [visible].</param>
		public void ShowNormals(bool visible) {
			visible_normals = visible;
		}

		/// <summary>
		/// Returns whether normals are drawn or not.
		/// </summary>
		/// <returns>True if normals drawn, false otherwise.</returns>
		public bool ShowingNormals() {
			return visible_normals;
		}
		#endregion

		/// <summary>
		/// Base data is written first; DeserializeOwnedData must read in the same base-then-derived
		/// order.
		/// </summary>
		public override void SerializeOwnedData(SerializationWriter writer, 
			object context) 
		{
			base.SerializeOwnedData (writer, context);
			Serialize (writer, context);
		}

		public override void DeserializeOwnedData(SerializationReader reader, 
			object context) 
		{
			base.DeserializeOwnedData (reader, context);
			Deserialize (reader, context);
		}

		private void Serialize(SerializationWriter writer, object context) {
			writer.WriteOptimized((short)1);
			writer.Write(visible_normals);
		}

		private void Deserialize(SerializationReader reader, object context) {
			reader.ReadOptimizedInt16();
			visible_normals = reader.ReadBoolean();
		}
	}
}
