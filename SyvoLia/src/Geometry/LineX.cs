using System;
using OpenGL;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// This class is used to draw lines.
	/// </summary>
	[Serializable]
	public class LineX : DrawingGraphics 
	{
		#region Constructors
		/// <summary>
		/// A drawing object with no state of its own beyond what DrawingGraphics keeps.
		/// </summary>
		public LineX() : base() {}
		#endregion
	}
}
