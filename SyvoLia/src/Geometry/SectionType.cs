/*
 * Lists section types: drift, shaft, chamber, vertical or horizontal, and static or dynamic,
 * numbered from zero.
 */
namespace SyvoLia.Baseclasses
{
	public enum SectionType
	{
		Drift,
		Shaft,
		Chamber,
		VERTICAL,
		HORIZONTAL,
		Static,
		Dynamic
	}
}
