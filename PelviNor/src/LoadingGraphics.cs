using System;
using System.Runtime.Serialization;
using OpenGL;
using SyvoLia.Baseclasses;

namespace PelviNor
{
	/// <summary>
	/// This class is responsible for visualizing a section.
	/// It is not the visualization itself but an object holding the
	/// routines on how to draw and visualize.
	/// </summary>
	[Serializable]
	public class LoadingGraphics : SectionGraphics, ISerializable
	{
		#region Variables
		private double[][] foundation;
		private double[][] build;
		#endregion

		#region Constructors
		/// <summary>
		/// The constructor.
		/// </summary>
		public LoadingGraphics(float[] colour) 
			: base(new Line(), colour) 
		{
			shape();
		}

		protected LoadingGraphics(SerializationInfo info, 
			StreamingContext context) 
			: base(info, context) 
		{
			int ver = info.GetInt32("lgVersion");

			switch(ver) 
			{
				case 1:
					object obj = info.GetValue("foundation", typeof(object));
					foundation = (double [][])obj;

					obj = info.GetValue("build", typeof(object));
					build = (double [][])obj;

					break;
				default:
					throw new Exception("Not supported version for LoadingGraphics class!");
			}
		}

		public override void GetObjectData(SerializationInfo info, 
			StreamingContext context) 
		{
			base.GetObjectData (info, context);
			info.AddValue("lgVersion", 1);
			info.AddValue("foundation", foundation);
			info.AddValue("build", build);
		}
		#endregion

		#region Internal shaping
		/**
		* Method setting up important inforamtion about the shape of the
		* loading/stockpile object.
		*/
		private void shape() {
			foundation = new double[3][];
			foundation[0] = new double[] {-3.0,-1.0,0.0};
			foundation[1] = new double[] {3.0,-1.0,0.0};
			foundation[2] = new double[] {0.0,4.0,0.0};

			build = new double[1][];
			build[0] = new double[] {0.0,1.5,6.0};
		}
		#endregion

		#region Visualize
		/// <summary>
		/// This method visualizes the block.
		/// </summary>
		public override void Display(SceneElement element) 
		{
			// The element must be a LoadingObject or the cast throws.
			LoadingObject loading_block = (LoadingObject)element;
			DrawingGraphics graphics = GetGraphics();

			// Unlike in the base class, a cast from DisplayGraphics to DrawingGraphics is assumed
			// here.
			graphics.Init();
			graphics.Display(GetColour());
			// The triangle outline is drawn at full size before the scale is applied.
			graphics.DrawLineStrip(foundation);
			if (loading_block.GetLoad() > 0) 
			{
				double fill = loading_block.GetFillLevel();
				// The scale multiplies the current matrix, which is not pushed or popped, so it
				// stays in effect for whatever is drawn after this.
				GL.glScaled(fill, fill, fill);
				// Draws one edge from each corner of the triangle to the apex, all scaled by the
				// fill level.
				for(int i=foundation.Length, j=0; j<i; j++) {
					graphics.DrawLine(foundation[j], build[0]);
				}
			}
		}
		#endregion
	}
}
