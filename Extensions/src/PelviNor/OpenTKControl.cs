namespace PelviNor
{
	/// <summary>
	/// The view panel DevManager builds when ViewPanel.libType is GraphicsLibrary.OpenTK.
	/// </summary>
	public class OpenTKControl : ViewPanel
	{
		public OpenTKControl(SceneGraph drawingModel, Projection projection)
			: base(drawingModel, projection)
		{
		}
	}
}
