namespace PelviNor
{
	/// <summary>
	/// The view panel DevManager builds when ViewPanel.libType is GraphicsLibrary.OpenGL.
	/// </summary>
	public class NeHeControl : ViewPanel
	{
		public NeHeControl(SceneGraph drawingModel, Projection projection)
			: base(drawingModel, projection)
		{
		}
	}
}
