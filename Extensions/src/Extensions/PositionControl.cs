/*
 * Shows one line per selected point, with its handle and three coordinates, and has a button that
 * asks the listener to insert a point. Code outside this class turns that button on or off through
 * EnableAddPoint, and Close reports CloseLineProperties.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PelviNor;
using SyvoLia.Baseclasses.Collections;
using SyvoLia.Baseclasses;

namespace Extensions
{
	/// <summary>
	/// The line-drawing dialog: lists the coordinates of the selected points and adds a point while none is selected.
	/// </summary>
	public class PositionControl : SettingsControl
	{
		private ListBox listBoxPoints = new ListBox();
		private Button buttonAddPoint = new Button();

		public PositionControl()
		{
			listBoxPoints.Dock = DockStyle.Fill;
			buttonAddPoint.Text = "Add point";
			buttonAddPoint.Dock = DockStyle.Bottom;
			buttonAddPoint.Click += delegate
			{
				if (eventManager != null)
					eventManager.ActionPerformed(CommandsAndStates.InsertPoint);
			};
			Controls.AddRange(new Control[] { listBoxPoints, buttonAddPoint });
		}

		public void ShowPosition(OrderedDictionary<Guid, Graph> selection)
		{
			// The list is rebuilt on each call, and selected elements that are not vertices are
			// skipped, so an empty selection leaves it blank; "0.##" drops trailing zeros, so 5.0
			// shows as 5 and 1.234 as 1.23.
			listBoxPoints.Items.Clear();
			foreach (KeyValuePair<Guid, Graph> element in selection)
			{
				Vertex v = element.Value as Vertex;
				if (v != null)
					listBoxPoints.Items.Add(string.Format("{0}: {1:0.##}; {2:0.##}; {3:0.##}", v.Handle, v.Coord[0], v.Coord[1], v.Coord[2]));
			}
		}

		public void EnableAddPoint(bool enable)
		{
			buttonAddPoint.Enabled = enable;
		}

		public override void Close()
		{
			Close(CommandsAndStates.CloseLineProperties);
		}
	}
}
