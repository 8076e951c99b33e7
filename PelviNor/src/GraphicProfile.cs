using SyvoLia.Baseclasses;

namespace PelviNor
{
	/// <summary>
	/// A named drawing profile: the graphics a section, object or vehicle is drawn with, and its profile id.
	/// </summary>
	public class GraphicProfile
	{
		public Graphics graphics;
		public string name;
		public int id;

		public GraphicProfile(Graphics graphics, string name, int id)
		{
			this.graphics = graphics;
			this.name = name;
			this.id = id;
		}
	}
}
