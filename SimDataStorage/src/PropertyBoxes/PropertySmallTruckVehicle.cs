using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace SimDataStorage.PropertyBoxes
{
	/// <summary>
	/// The small property box of a truck: shows which vehicle it is; the truck's values are edited
	/// on its big box (PropertyAllTruckVehicle), so this box has nothing to check or save.
	/// </summary>
	public class PropertySmallTruckVehicle : PropertyBox
	{
		private GraphicTruckVehicle ThisVehicle;
		private Label labelVehicle;

		public PropertySmallTruckVehicle(GraphicTruckVehicle veh, DirtyDelegate dirtyCallback, ToolTip toolTip, GraphicVehicle.ShowPMPropertiesDelegate pmCallback)
		{
			ThisVehicle = veh;
			labelVehicle = new Label();
			labelVehicle.AutoSize = true;
			labelVehicle.Location = new System.Drawing.Point(8, 8);
			labelVehicle.Text = ThisVehicle.Name + " (" + MineVehicle.GetTypeName(ThisVehicle.Type) + ")";
			Controls.Add(labelVehicle);
			Name = "PropertySmallTruckVehicle";
			Size = new System.Drawing.Size(264, 32);
		}
	}
}
