/*
 * Panel corner styles, with Normal as 0 and Undefined as the last value, 2.
 */
namespace PelviNor
{
	public enum PanelCornerStyle
	{
		Normal,
		Rounded,
		Undefined
	}
}
