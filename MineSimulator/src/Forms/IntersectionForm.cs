using System.Collections.Generic;
using System.Windows.Forms;
using MineSimulator.Dialog_boxes;
using SyvoLia.Baseclasses;

namespace MineSimulator.Forms
{
    /// <summary>
    /// Edits the properties of the selected intersections together; the caller writes them back
    /// to the layout on OK.
    /// </summary>
    public class IntersectionForm : OkCancelForm
    {
        public IntersectionForm(List<IntersectionProperty> intersections)
            : base("Intersection properties", 360, 360)
        {
            PropertyGrid grid = new PropertyGrid();
            grid.SetBounds(8, 8, 344, 344);
            grid.ToolbarVisible = false;
            grid.SelectedObjects = intersections.ToArray();
            panelContent.Controls.Add(grid);
        }
    }
}
