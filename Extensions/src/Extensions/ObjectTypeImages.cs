using System.Collections.Generic;
using System.Drawing;
using SimDataStorage;
using LocationEnum = SyvoLia.Baseclasses.LocationEnum;

namespace Extensions
{
	/// <summary>
	/// Small images for the location types: the type's initial on a square, made once per type.
	/// </summary>
	public static class ObjectTypeImages
	{
		private static Dictionary<LocationEnum, Bitmap> images = new Dictionary<LocationEnum, Bitmap>();

		public static Bitmap GetImageForLocation(LocationEnum type)
		{
			Bitmap image;
			if (!images.TryGetValue(type, out image))
			{
				image = new Bitmap(16, 16);
				using (Graphics g = Graphics.FromImage(image))
				using (Font font = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Bold))
				{
					g.Clear(Color.SteelBlue);
					g.DrawString(type.ToString().Substring(0, 1), font, Brushes.White, 2f, 1f);
				}
				images.Add(type, image);
			}
			return image;
		}
	}
}
