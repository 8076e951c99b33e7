namespace PelviNor
{
	/// <summary>
	/// Where ItemEditorControl shows its item properties: docked beside its view, or in a window of their own.
	/// </summary>
	public enum ItemPropertyLocation
	{
		Docked,
		Separate
	}
}
