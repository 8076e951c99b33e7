/*
 * Enumerates drawing models, numbered from zero in declaration order, so Standard is 0 and Final
 * is the last value.
 */
namespace PelviNor
{
	public enum DrawingModel
	{
		Standard,
		Fork,
		TripleFork,
		Parallell,
		Normal, StraightSections, Route, Attach, AllSections1, Center, Sections, Horizons, Final
	}
}
