/*
 * Ways a section can be drawn: as a centre line, a floor area, or wireframe, solid or translucent
 * faces.
 */
namespace PelviNor
{
	public enum SectionProfile
	{
		CentreLine,
		FloorArea,
		WireframeFace,
		SolidFace,
		TranslucentFace
	}
}
