using System;

namespace PelviNor
{
	/// <summary>
	/// This class is used to draw filled faces.
	/// </summary>
	[Serializable]
	public class FaceX : DrawingGraphics
	{
		public FaceX() : base() {}
	}
}
