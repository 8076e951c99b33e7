namespace PelviNor
{
	/// <summary>
	/// The graphics library a view panel draws with.
	/// </summary>
	public enum GraphicsLibrary
	{
		OpenGL,
		DirectX,
		OpenTK,
		D3DCORE
	}
}
