/*
 * Shows three labels and two check boxes for a DistanceTool. UpdateDistance rewrites the labels
 * from the points and distances it is given. Once Init has stored the tool, each check box sets
 * the tool's ShowRoute or ShowLinear.
 */
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace PelviNor
{
	/// <summary>
	/// The distance window: shows the two measured points, the distance along the drawing and the straight distance, and
	/// which of the two paths the tool draws.
	/// </summary>
	public class DistanceControl : UserControl
	{
		private DistanceTool tool;
		private Label labelPoints = new Label();
		private Label labelRoute = new Label();
		private Label labelLinear = new Label();
		private CheckBox checkBoxRoute = new CheckBox();
		private CheckBox checkBoxLinear = new CheckBox();

		public DistanceControl()
		{
			checkBoxRoute.Text = "Show route";
			checkBoxRoute.CheckedChanged += delegate { if (tool != null) tool.ShowRoute = checkBoxRoute.Checked; };
			checkBoxLinear.Text = "Show straight line";
			checkBoxLinear.CheckedChanged += delegate { if (tool != null) tool.ShowLinear = checkBoxLinear.Checked; };
			labelPoints.AutoSize = labelRoute.AutoSize = labelLinear.AutoSize = true;
			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.Dock = DockStyle.Fill;
			panel.FlowDirection = FlowDirection.TopDown;
			panel.Controls.AddRange(new Control[] { labelPoints, labelRoute, labelLinear, checkBoxRoute, checkBoxLinear });
			Controls.Add(panel);
			// Called before any tool is stored, so the window opens with the "Select two points."
			// prompt and both distances shown as 0.00 m.
			UpdateDistance(null, null, 0, 0);
		}

		public void Init(DistanceTool tool)
		{
			// The boxes are set before the tool is stored, so their handlers still see tool as
			// null and do not write the same values back to it.
			checkBoxRoute.Checked = tool.ShowRoute;
			checkBoxLinear.Checked = tool.ShowLinear;
			this.tool = tool;
		}

		public void UpdateDistance(Vertex start, Vertex end, double route, double linear)
		{
			labelPoints.Text = start == null || end == null ? "Select two points." : "From " + start.Handle + " to " + end.Handle;
			labelRoute.Text = string.Format("Along the drawing: {0:0.00} m", route);
			labelLinear.Text = string.Format("Straight: {0:0.00} m", linear);
		}
	}
}
