using OpenGL;
using SyvoLia.Baseclasses;

namespace PelviNor
{
	/// <summary>
	/// The square marking the point the cursor snaps to.
	/// </summary>
	public class Snap : ViewGraphics
	{
		private double relativeSize;
		private int size;
		private float[] colour;
		private double[] position;
		private ViewPanel active;

		/// <param name="relativeSize">Size of the square relative to the view.</param>
		public Snap(double relativeSize)
		{
			this.relativeSize = relativeSize;
		}

		public void SetColour(float[] colour) { this.colour = colour; }

		/// <summary>Side of the square in pixels.</summary>
		public void SetSize(int size) { this.size = size; }

		/// <summary>Places the square at a point in OpenGL coordinates of the view.</summary>
		public void SetPosition(double x, double y, ViewPanel view)
		{
			position = new double[] { x, y, 0 };
			active = view;
		}

		public override void Display(ViewPanel view)
		{
			if (view != active || position == null) return;
			double[] d = view.ToOglDistance(size / 2, size / 2);
			double[][] c = {
				new double[] { position[0] - d[0], position[1] - d[1], 0 },
				new double[] { position[0] + d[0], position[1] - d[1], 0 },
				new double[] { position[0] + d[0], position[1] + d[1], 0 },
				new double[] { position[0] - d[0], position[1] + d[1], 0 } };
			view.Load2DSurface();
			GL.glPushMatrix();
			GL.glLoadIdentity();
			Line line = new Line();
			line.SetColour(colour);
			line.Init();
			for (int i = 0; i < 4; i++)
				line.DrawLine(c[i], c[(i + 1) % 4]);
			GL.glPopMatrix();
			view.Load3DWorld();
		}
	}
}
