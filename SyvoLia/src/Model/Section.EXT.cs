using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
	public partial class Section
	{
		/// <summary>
		/// The states the section is shown in, in the order they were added.
		/// </summary>
		public List<SectionAppearance> Appearances = new List<SectionAppearance>();

		public void ClearState()
		{
			Appearances.Clear();
			ClearDrawingCache();
		}

		public void AddState(SectionAppearance appearance)
		{
			Appearances.Add(appearance);
			ClearDrawingCache();
		}

		public void AddState(int colourIndex, double distance, bool directed)
		{
			AddState(new SectionAppearance(colourIndex, distance, directed));
		}
	}
}
