using System;

namespace SyvoLia.Baseclasses
{
	public partial class ElementList
	{
		/// <summary>
		/// When set, the list is serialised element by element (version 1) instead of as one packed block.
		/// </summary>
		public bool OverrideDataInflation;

		/// <summary>
		/// The element with the given Guid, or null.
		/// </summary>
		public Graph FindElement(Guid id)
		{
			Graph g;
			return TryGetValue(id, out g) ? g : null;
		}
	}
}
