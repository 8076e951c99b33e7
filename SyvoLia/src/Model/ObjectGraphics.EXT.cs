namespace SyvoLia.Baseclasses
{
	public partial class ObjectGraphics
	{
		/// <summary>
		/// Shows the object's graph with the given profile.
		/// </summary>
		public ObjectGraphics(DisplayGraphics graphics) : this(new SectionGraphics(graphics))
		{
		}
	}
}
