namespace PelviNor
{
	/// <summary>
	/// The view panel DevManager builds when ViewPanel.libType is GraphicsLibrary.DirectX.
	/// </summary>
	public class DirectXControl : ViewPanel
	{
		public DirectXControl(SceneGraph drawingModel, Projection projection)
			: base(drawingModel, projection)
		{
		}
	}
}
