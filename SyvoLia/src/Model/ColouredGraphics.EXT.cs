namespace SyvoLia.Baseclasses
{
	public abstract partial class ColouredGraphics
	{
		/// <summary>
		/// The RGBA colour, as GetColour and SetColour.
		/// </summary>
		public float[] Colour
		{
			get { return GetColour(); }
			set { SetColour(value); }
		}
	}
}
