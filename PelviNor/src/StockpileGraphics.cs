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
	public class StockpileGraphics : SectionGraphics, ISerializable
	{
		#region Variables
		private double[][] foundation;
		private double[][] build;
		#endregion

		#region Constructors
		/// <summary>
		/// The constructor.
		/// </summary>
		public StockpileGraphics(bool random_colour) 
			: base(new Line(), random_colour) 
		{
			shape();
		}

		/// <summary>
		/// The constructor.
		/// </summary>
		public StockpileGraphics(float[] colour) 
			: base(new Line(), colour) 
		{
			shape();
		}

		protected StockpileGraphics(SerializationInfo info, 
			StreamingContext context) 
			: base(info, context) 
		{
			int ver = info.GetInt32("spVersion");

			switch(ver) 
			{
				case 1:
					object obj = info.GetValue("foundation", typeof(object));
					foundation = (double [][])obj;

					obj = info.GetValue("build", typeof(object));
					build = (double [][])obj;

					break;
				default:
					throw new Exception("Not supported version for " +
						"StockpileGraphics class!");
			}
		}

		public override void GetObjectData(SerializationInfo info, 
			StreamingContext context) 
		{
			base.GetObjectData (info, context);
			info.AddValue("spVersion", 1);
			info.AddValue("foundation", foundation);
			info.AddValue("build", build);
		}
		#endregion

		#region Internal shaping
		/// <summary>
		/// Sets up important information about the shape of the
		/// loading/stockpile object.
		/// </summary>
		private void shape() {
			// A 10 by 10 square at z = 0, centred on the origin.
			foundation = new double[][] {
				new double[] { 5.0, 5.0, 0.0},
				new double[] {-5.0, 5.0, 0.0},
				new double[] {-5.0,-5.0, 0.0},
				new double[] { 5.0,-5.0, 0.0}
			};
			// Copies of the foundation corners whose z values display raises to the fill height.
			build = new double[][] {
				new double[] { 5.0, 5.0, 0.0},
				new double[] {-5.0, 5.0, 0.0},
				new double[] {-5.0,-5.0, 0.0},
				new double[] { 5.0,-5.0, 0.0}
			};
		}
		#endregion

		#region Visualize
		/// <summary>
		/// This method visualizes the block.
		/// </summary>
		public override void Display(SceneElement element) 
		{
			LoadingObject loading_block = (LoadingObject)element;
			DrawingGraphics graphics = GetGraphics();

			graphics.Init();
			graphics.Display(GetColour());
			graphics.DrawLineStrip(foundation);
			if (loading_block.GetLoad() > 0) 
			{
				// The top is set at 100 times the fill level, e.g. a fill level of 0.4 puts it at
				// z = 40.
				double fulness = 100;
				double level = fulness * loading_block.GetFillLevel();
				int no = foundation.Length;
				// The stored build array is overwritten on each draw, and build must hold at least
				// as many points as foundation.
				for(int i=0; i< no; i++) 
					build[i][VectorSpace.Z] = level;

				graphics.DrawLineStrip(build);
				// The vertical edges join each ground corner to the raised corner with the same
				// index.
				for(int i=0; i<no; i++) 
					graphics.DrawLine(foundation[i], build[i]);
			}
		}
		#endregion
	}
}
