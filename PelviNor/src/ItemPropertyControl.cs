using System.Windows.Forms;

namespace PelviNor
{
	/// <summary>
	/// The item properties panel of ItemEditorControl, docked beside its view or held in a window of its own.
	/// </summary>
	public class ItemPropertyControl : UserControl
	{
	}
}
