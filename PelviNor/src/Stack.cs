using OpenGL;
using SyvoLia.Baseclasses;

namespace PelviNor
{
	/// <summary>
	/// A column in the lower left corner of the view, its height a fraction of the view.
	/// </summary>
	public class Stack : ViewGraphics
	{
		private double relativeSize;

		public float[] Colour;

		public Stack(double relativeSize)
		{
			this.relativeSize = relativeSize;
			SetAnchor(LOWER_LEFT);
		}

		public override void Display(ViewPanel view)
		{
			if (!visible) return;
			int h = (int)(view.Height * relativeSize);
			Coordinate foot = view.ToOgl(10, view.Height - 10), top = view.ToOgl(10, view.Height - 10 - h);
			view.Load2DSurface();
			Line line = new Line();
			line.SetColour(Colour);
			line.Init();
			line.DrawLine(foot.ToArray(), top.ToArray());
			view.Load3DWorld();
		}
	}
}
