using System.Windows.Forms;

namespace SimDataStorage.PropertyBoxes
{
	/// <summary>
	/// Cement material panel: shows the name and type the base material panel shows; a cement
	/// material has no fields of its own here.
	/// </summary>
	public class PropertyCementMaterialControl : PropertyMaterialControl
	{
		public PropertyCementMaterialControl(GraphicCementMaterialInfo gmi, DirtyDelegate callback, ToolTip toolTip)
			: base(gmi, callback, toolTip)
		{
		}
	}
}
