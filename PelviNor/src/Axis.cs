using OpenGL;
using SyvoLia.Baseclasses;

namespace PelviNor
{
	/// <summary>
	/// The x, y and z axes drawn as three coloured lines from a point of the view.
	/// </summary>
	public class Axis : ViewGraphics
	{
		private double[] origin;
		private float[][] colours = new float[3][];

		/// <param name="origin">Position of the axes; x and y are fractions of the view, z the axis length.</param>
		/// <param name="anchor">CENTRE or LOWER_LEFT.</param>
		public Axis(double[] origin, int anchor)
		{
			this.origin = origin;
			this.anchor = anchor;
		}

		public void SetColours(float[] x, float[] y, float[] z)
		{
			colours[0] = x;
			colours[1] = y;
			colours[2] = z;
		}

		public override void Display(ViewPanel view)
		{
			double length = origin[2] * view.Height / view.ZoomValue;
			double[] centre = new double[3];
			Line line = new Line();
			for (int i = 0; i < 3; i++)
			{
				double[] end = (double[])centre.Clone();
				end[i] += length;
				line.SetColour(colours[i]);
				line.Init();
				line.DrawLine(centre, end);
			}
		}
	}
}
