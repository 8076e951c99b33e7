using System.IO;

namespace PelviNor
{
	/// <summary>
	/// Texture loading for the OpenTK views; the bitmap goes to NeHeTexture, which the views draw from.
	/// </summary>
	public static class OpenTKTexture
	{
		/// <summary>
		/// Loads a texture file: an IOException when it cannot be read, another exception when it is no image.
		/// </summary>
		public static void LoadTexture(string fileName)
		{
			if (!File.Exists(fileName))
				throw new FileNotFoundException("The texture file does not exist.", fileName);
			NeHeTexture.LoadBmp(fileName);
		}
	}
}
