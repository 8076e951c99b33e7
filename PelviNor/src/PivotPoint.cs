/*
 * Draws a white cross about the view's rotation centre, with each arm sized from five window
 * pixels at the current zoom.
 */
using SyvoLia.Baseclasses;

namespace PelviNor
{
	/// <summary>
	/// A cross at the point the view turns about.
	/// </summary>
	public class PivotPoint : ViewGraphics
	{
		public override void Display(ViewPanel view)
		{
			if (!visible) return;
			double[] c = view.GetRotCentre();
			// ToOglDistance negates the y part, which only swaps the ends of the second line.
			double[] d = view.ToOglDistance(5, 5);
			Line line = new Line();
			line.SetColour(ViewPanel.White);
			line.Init();
			line.DrawLine(new double[] { c[0] - d[0], c[1], c[2] }, new double[] { c[0] + d[0], c[1], c[2] });
			line.DrawLine(new double[] { c[0], c[1] - d[1], c[2] }, new double[] { c[0], c[1] + d[1], c[2] });
		}
	}
}
