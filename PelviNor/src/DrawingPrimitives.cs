namespace PelviNor
{
	/// <summary>
	/// How a view panel sends its geometry to the renderer.
	/// </summary>
	public class DrawingPrimitives
	{
		public enum Optimization { Off, None, DisplayListsAdvanced, ExtraOptimized }

		public Optimization Optimized = Optimization.Off;

		/// <summary>
		/// Set while the panel shows a running simulation, whose scene changes every frame.
		/// </summary>
		public bool ForAnimation;
	}
}
