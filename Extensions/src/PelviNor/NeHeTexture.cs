using System.Drawing;

namespace PelviNor
{
	/// <summary>
	/// The surface texture of the 3D views: the image file and its bitmap, loaded again by the renderer when LoadRequired is set.
	/// </summary>
	public static class NeHeTexture
	{
		public static string TexFile = "";
		public static bool LoadRequired;
		public static Bitmap Image;

		/// <summary>
		/// Loads the texture bitmap from a file and makes it the current texture.
		/// </summary>
		public static void LoadBmp(string fileName)
		{
			Bitmap bmp = new Bitmap(fileName);
			if (Image != null)
				Image.Dispose();
			Image = bmp;
			TexFile = fileName;
			LoadRequired = false;
		}
	}
}
