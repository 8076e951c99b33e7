/*
 * Lets the user pick one of the scene's default objects and place an instance at a chosen vertex:
 * the constructor lists the defaults, SetPoint records the target, and the Place button adds the
 * instance to the scene and repaints.
 */
using System;
using System.Windows.Forms;
using PelviNor;
using SyvoLia.Baseclasses;

namespace Extensions
{
	/// <summary>
	/// Places a copy of one of the default objects at the selected point.
	/// </summary>
	public class ItemPlacementControl : UserControl
	{
		private DevManager manager;
		private CommandHandler handler;
		private Vertex point;
		private ComboBox comboBoxItems = new ComboBox();
		private Label labelPoint = new Label();
		private Button buttonPlace = new Button();

		public ItemPlacementControl(DevManager manager, CommandHandler handler)
		{
			this.manager = manager;
			this.handler = handler;
			// DropDownList blocks typed text, so SelectedItem is one of the listed default objects
			// or null.
			comboBoxItems.DropDownStyle = ComboBoxStyle.DropDownList;
			SceneGraph defaults = manager.GetScene().GetDefaults();
			for (int i = 0; i < defaults.ObjectCount; i++)
				comboBoxItems.Items.Add(defaults.GetObject(i));
			buttonPlace.Text = "Place";
			buttonPlace.Click += delegate { Place(); };
			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.Dock = DockStyle.Fill;
			panel.FlowDirection = FlowDirection.TopDown;
			panel.Controls.AddRange(new Control[] { labelPoint, comboBoxItems, buttonPlace });
			Controls.Add(panel);
		}

		public void SetPoint(Vertex point)
		{
			this.point = point;
			// The 0.## format drops trailing zeros, so a coordinate of 3.14159 shows as 3.14 and
			// 2.0 as 2.
			labelPoint.Text = string.Format("Point {0}: {1:0.##}; {2:0.##}; {3:0.##}", point.Handle, point.Coord[0], point.Coord[1], point.Coord[2]);
		}

		/// <summary>
		/// Adds an instance of the chosen object to the scene, standing on the point.
		/// </summary>
		private void Place()
		{
			MovingObject template = comboBoxItems.SelectedItem as MovingObject;
			// Nothing happens until both an object and a point are chosen.
			if (template == null || point == null)
				return;
			MovingObject item = (MovingObject)template.InstanceOf();
			item.GetSpace().SetPosition(point);
			manager.GetScene().AddObject(item);
			manager.RepaintAll();
		}

		public void Closed(object sender, EventArgs e)
		{
			manager.Closed(this);
		}
	}
}
