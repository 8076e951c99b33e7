using System;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Name and id of a drawing layer read from a file.
	/// </summary>
	[Serializable()]
	public struct LayerInfo
	{
		public static readonly LayerInfo Empty = new LayerInfo();

		public string LayerName;
		public Guid ID;
	}
}
