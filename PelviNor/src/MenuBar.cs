/*
 * Names the menu areas; MENU and RIBBON are aliases of File and Visualisation and share their
 * values.
 */
namespace PelviNor
{
	public enum MenuBar
	{
		File,
		Visualisation,
		MENU = File,
		RIBBON = Visualisation
	}
}
