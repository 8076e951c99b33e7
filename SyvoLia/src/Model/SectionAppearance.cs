namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// A state a section is shown in: a colour from the distance along it on.
	/// </summary>
	[System.Serializable]
	public class SectionAppearance
	{
		public int ColourIndex;
		public float[] Colour;
		public double Distance;
		public bool Directed;

		public SectionAppearance(int colourIndex, double distance, bool directed = true)
		{
			ColourIndex = colourIndex;
			Distance = distance;
			Directed = directed;
		}
	}
}
