namespace PelviNor
{
	/// <summary>The manner in which elements in a view window are selected for testing for attachment events.</summary>
	public enum AttachMode
	{
		/// <summary>Other elements are selected for attachment detection.</summary>
		All,
		/// <summary>Selected elements are tested for the attachment events.</summary>
		Selected,
		/// <summary>End points of other elements are tested for attachment events.</summary>
		Endpoints,
		/// <summary>Elements within a radius of the point are tested for attachment events.</summary>
		Circle,
	}

	/// <summary>
	/// A set of key description behaviours.
	/// These define a set of key codes in the KeyActions class that
	/// the keyboardController class uses to translate key presses to actions.
	/// </summary>
	public enum CommandKeySet
	{
		/// <summary>
		/// Plain keys, no set armed.
		/// </summary>
		Default,
		/// <summary>
		/// Ctrl shortcuts are read before the shared keys.
		/// </summary>
		Shortcuts,
		/// <summary>
		/// Shift+X was pressed; the next Shift key finishes the combination.
		/// </summary>
		ShiftPrefix,
		/// <summary>
		/// This is the basic set, A,S,P,unit,level,origin and delete.
		/// As presented in the cursor control set.
		/// </summary>
		Basic,
		/// <summary>
		/// This is the extended key set, J in for example, as well as a range of keys
		/// that control the isometric movement of the view. Representing a compass application.
		/// </summary>
		Extended,
		/// <summary>
		/// This is the cancel only set, a single ESC key that rests the cursor
		/// position, and the drawing algorithm to the starting position, removing
		/// the lastest element to be placed as part of a drawing and updating the graph.
		/// </summary>
		Escape
	}
}
