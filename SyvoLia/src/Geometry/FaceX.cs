using System;

namespace SyvoLia.Baseclasses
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
