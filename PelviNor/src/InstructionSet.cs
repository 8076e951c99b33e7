/*
 * Groups commands into sets: snapping, selection commands, view commands, or no command dialog.
 */
namespace PelviNor
{
	public enum InstructionSet
	{
        Snap,
		SelectionCommands,
		ViewCommands,
		NoCommandDialog
	}
}
