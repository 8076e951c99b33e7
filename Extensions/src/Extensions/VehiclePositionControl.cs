/*
 * Edits four numbers held in the array that the vehicle space's GetTransform returns, slots 0 to 3
 * in order. Init stores the vehicle and manager, registers this control with the manager and fills
 * the boxes. Each edit writes its box back into the same slot and repaints every view, and Closed
 * tells the manager that the control is gone.
 */
using System;
using System.Windows.Forms;
using PelviNor;
using SyvoLia.Baseclasses;

namespace Extensions
{
	/// <summary>
	/// Shows and edits the placement of a vehicle: tilt and rotation angles, scale and displacement of its vector space.
	/// </summary>
	public class VehiclePositionControl : UserControl
	{
		private MovingObject vehicle;
		private DevManager manager;
		private NumericUpDown[] fields = new NumericUpDown[4];
		private bool loading;

		public VehiclePositionControl()
		{
			string[] names = { "Tilt", "Rotation", "Scale", "Displacement" };
			TableLayoutPanel panel = new TableLayoutPanel();
			panel.Dock = DockStyle.Fill;
			panel.ColumnCount = 2;
			for (int i = 0; i < fields.Length; i++)
			{
				// Takes a fresh copy on each pass so every handler stores its own box; if the
				// handlers captured i, all of them would see its final value, 4, which is one past
				// the last box.
				int index = i;
				fields[i] = new NumericUpDown { DecimalPlaces = 2, Minimum = -100000, Maximum = 100000 };
				fields[i].ValueChanged += delegate { Store(index); };
				panel.Controls.Add(new Label { Text = names[i] });
				panel.Controls.Add(fields[i]);
			}
			Controls.Add(panel);
		}

		public void Init(MovingObject vehicle, DevManager manager)
		{
			this.vehicle = vehicle;
			this.manager = manager;
			manager.VehiclePositionGUI = this;
			UpdateAngles();
		}

		/// <summary>
		/// Shows the vehicle's placement as it is now.
		/// </summary>
		public void UpdateAngles()
		{
			double[] lcs = vehicle.GetSpace().GetTransform();
			// While loading is set, Store ignores the ValueChanged events that these assignments
			// raise, so showing the transform does not write it back or repaint.
			loading = true;
			for (int i = 0; i < fields.Length; i++)
				fields[i].Value = (decimal)lcs[i];
			loading = false;
		}

		public void FocusOnRotation()
		{
			fields[VectorSpace.ROT_ANGLE].Focus();
		}

		public void FocusOnScale()
		{
			fields[VectorSpace.SCALE].Focus();
		}

		public void FocusOnDisplacement()
		{
			fields[VectorSpace.DISPLACEMENT].Focus();
		}

		private void Store(int index)
		{
			if (loading)
				return;
			vehicle.GetSpace().GetTransform()[index] = (double)fields[index].Value;
			manager.RepaintAll();
		}

		public void Closed(object sender, EventArgs e)
		{
			manager.Closed(this);
		}
	}
}
