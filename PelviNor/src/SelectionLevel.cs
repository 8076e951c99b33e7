namespace PelviNor
{
	/// <summary>
	/// Selection granularity from coarse to fine. CompleteObjects is the default value.
	/// </summary>
	public enum SelectionLevel
	{
		CompleteObjects,
		PartialObjects,	
		KeyPoints,
		Section, Station, Subsection, Connection, Vertex,
		ELEMENT, DRAWING, TRIPATH, VERTEX,
		/// <summary>
		/// The listener's Lines/Points level: the points and lines under the pointer, as Connection picks them.
		/// </summary>
		Point = Connection,
		/// <summary>
		/// The listener's Segments level: the subsections/segments under the pointer, as Subsection picks them.
		/// </summary>
		SectionElement = Subsection
	}
}
