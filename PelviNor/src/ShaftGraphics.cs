using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Security.Permissions;
using SyvoLia.Baseclasses;

namespace PelviNor 
{
	/// <summary>
	/// An owned display object, that represents a mining vertical shaft.
	/// </summary>
	[Serializable]
	public class ShaftGraphics : SectionGraphics, ISerializable 
	{
		/// <summary>The foundation for the shaft is stored here.</summary>
		private double[][] foundation;
		/// <summary>The build for the shaft is stored here.</summary>
		private double[][] build;

		/// <summary>Define some useful vector manipulation methods.</summary>
		private VectorTransforms math = new VectorTransforms();

		/// <summary>
		/// Create a section graphics for this section, with a random colour.
		/// </summary>
		/// <param name="random_colour">true if a random colour, false if the default colour.</param>
		public ShaftGraphics(bool random_colour) : base(new Line(), random_colour) {
			// shape() fills only the foundation; build is not set here.
			this.shape();
		}

		/// <summary>
		/// Create a section graphics for this section, with the given colour.
		/// </summary>
		/// <param name="colour">An array of four values representing an RGBA encoding of colour.
		/// The values are in the range of 0.0 to 1.0.</param>
		public ShaftGraphics(float[] colour) : base(new Line(), colour) {
			this.shape();
		}

      /// <summary>
		/// Loads a previously constructed object, given the serialisation information.
		/// </summary>
		/// <param name="info">The serialization information for the object.</param>
		/// <param name="context">A description of the source of the serialised object.</param>
		/// <remarks>This method is used internally to deserialise an object.</remarks>
		protected ShaftGraphics(SerializationInfo info, StreamingContext context)
		: base(info, context) {
			int version = info.GetInt32("sVersion");
			Object obj;
			switch (version) {
				case 1:
					obj = info.GetValue("foundation" , typeof(object)); this.foundation = (double[][]) obj;
					obj = info.GetValue("build" , typeof(object)); this.build = (double[][]) obj;
					break;
				default:
					throw new System.Exception("Not supported version for ShaftGraphics class!");
			}
		}

      /// <summary>
		/// Get the serialization information for this ShaftGraphics.
		/// </summary>
		/// <param name="info">The serialization information for storing the object.</param>
		/// <param name="context">A description of the source for storing the serialised object.</param>
		/// <remarks>This method is used internally to serialise an object.</remarks>
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);

			info.AddValue("sVersion", 1);
			info.AddValue("foundation" , this.foundation);
			info.AddValue("build" , this.build);
		}

      /// <summary>
      /// Set the object shape in arrays of four points for a rectangle.
      /// </summary>
      private void shape() {
			// The foundation is a 10 by 10 square centred on the origin at z = 0. It is listed in
			// drawing order, so the line strip joins neighbouring corners.
			double[][] point = new double[4][];
			point[0] = new double[3];
			point[0][VectorTransforms.X] = 5; point[0][VectorTransforms.Y] = 5; point[0][VectorTransforms.Z] = 0;
			point[1] = new double[3];
			point[1][VectorTransforms.X] = -5; point[1][VectorTransforms.Y] = 5; point[1][VectorTransforms.Z] = 0;
			point[2] = new double[3];
			point[2][VectorTransforms.X] = -5; point[2][VectorTransforms.Y] = -5; point[2][VectorTransforms.Z] = 0;
			point[3] = new double[3];
			point[3][VectorTransforms.X] = 5; point[3][VectorTransforms.Y] = -5; point[3][VectorTransforms.Z] = 0;
			this.foundation = point;
      }

		/// <summary>
		/// Display this element so that there are a continuous set of vertices 
		/// situated along a line that is defined by the element's vertices.
		/// </summary>
		/// <param name="element">The element to graph.</param>
		public override void Display(SceneElement element) {
			// The element must be a MovingObject, and its positions must be Vertex objects;
			// otherwise the casts throw.
			ArrayList points = ((MovingObject) element).GetPosition();
			DrawingGraphics graph = this.GetGraphics();
			// Initialise the graphics.
			graph.Init();
			graph.Display(this.GetColour());
			int top = this.foundation.Length;
			double[][] point1 = new double[top][];
			double[][] point2 = new double[top][];
			for (int row=0; row<top; row++) {
				// point1 holds references to the foundation rows at the start. The loop below
				// replaces rows with new arrays rather than writing into them, so the foundation
				// is never changed.
				point1[row] = this.foundation[row];
			}
			// drawLineStrip does not join the last corner back to the first, so each square
			// outline is drawn with one side missing.
			graph.DrawLineStrip(point1);

         // Each step moves the outline by the offset between neighbouring positions, so the
         // outline follows the path relative to the first position. With fewer than two positions
         // only the first outline is drawn.
         for (int i=1; i < points.Count; i++) {
				double[] end = ((Vertex) points[i]).coord;
				double[] start = ((Vertex) points[i-1]).coord;
				double[] move = this.math.Sub(end, start);
				// Copy last line of points.
				for (int row=0; row<top; row++) {
					// Row by row, the old outline is kept in point2 before it is replaced, so the
					// corner links below can join the old and new corners.
					point2[row] = point1[row];
					// Apply the travel movement to the last line of points to get new line of points.
					point1[row] = this.math.Add(point2[row], move);
				}
				// Join up each successive line with the other polygons perameter.
				graph.DrawLineStrip(point1);
				// Connect the corners of the previous outline to the new outline.
				for (int row=0; row<top; row++) {
					graph.DrawLine(point2[row], point1[row]);
				}
			}
      }
   }
}
