using System;
using System.Collections;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Draws the faces of a solid model.
	/// </summary>
	[Serializable]
	public class Solid : DrawingGraphics
	{
		public Solid() : base() {}

		public void Display(ArrayList faces) {
			for (int i = 0, count = faces.Count; i < count; i++) {
				if (faces[i] is Face) {
					DrawFace(((Face)faces[i]).GetCoordinates());
				}
			}
		}
	}
}
