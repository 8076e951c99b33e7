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
		Point, Section, SectionElement, Station, Subsection, Connection, Vertex,
		ELEMENT, DRAWING, TRIPATH, VERTEX
	}
}
