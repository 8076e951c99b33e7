using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PelviNor;
using SyvoLia.Baseclasses;
using SyvoLia.Baseclasses.Collections;

namespace Extensions
{
	/// <summary>
	/// The new-object dialog: lists the objects that can be placed; picking one starts placing it, closing ends placing.
	/// </summary>
	public class ObjectControl : SettingsControl
	{
		private ListBox listBoxObjects = new ListBox();
		private Label labelPosition = new Label();

		public ObjectControl()
		{
			listBoxObjects.Dock = DockStyle.Fill;
			listBoxObjects.SelectedIndexChanged += delegate { Trigger(CommandsAndStates.InsertObject, listBoxObjects.SelectedIndex); };
			labelPosition.Dock = DockStyle.Bottom;
			Controls.AddRange(new Control[] { listBoxObjects, labelPosition });
		}

		public void AddObject(LocationData location)
		{
			listBoxObjects.Items.Add(location.Name);
		}

		/// <summary>
		/// Shows the coordinates of the first selected point.
		/// </summary>
		public void ShowPosition(OrderedDictionary<Guid, Graph> selection)
		{
			labelPosition.Text = "";
			foreach (KeyValuePair<Guid, Graph> element in selection)
			{
				Vertex v = element.Value as Vertex;
				if (v != null)
				{
					labelPosition.Text = string.Format("{0:0.##}; {1:0.##}; {2:0.##}", v.Coord[0], v.Coord[1], v.Coord[2]);
					break;
				}
			}
		}

		public override void Close()
		{
			Trigger(CommandsAndStates.CancelInsertStation);
		}
	}
}
