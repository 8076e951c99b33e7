using System;
using System.Collections;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace PelviNor
{
	/// <summary>
	/// The layer window: lists the drawing's layers (checked when visible, selected when the selection uses them) and
	/// hands every action to the layering tool.
	/// </summary>
	public class LayerControl : UserControl
	{
		private LayeringTool tool;
		private string text;
		private bool updating;
		private CheckedListBox listLayers = new CheckedListBox();

		public LayerControl(string registryRoot)
		{
			listLayers.Dock = DockStyle.Fill;
			listLayers.ItemCheck += delegate (object sender, ItemCheckEventArgs e) { if (!updating) tool.ToggleLayerVisibility(e.Index); };
			listLayers.DoubleClick += delegate { if (listLayers.SelectedIndex >= 0) tool.SelectLayer(listLayers.SelectedIndex); };
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.AutoSize = true;
			AddButton(buttons, "New", delegate { tool.CreateNewLayer(); });
			AddButton(buttons, "Delete", delegate { tool.DeleteLayer(); });
			AddButton(buttons, "Add selection", delegate { tool.AddSelectionToLayer(); });
			AddButton(buttons, "Clear", delegate { tool.ClearLayer(); });
			AddButton(buttons, "Merge", delegate { tool.MergeLayers(); });
			AddButton(buttons, "Zoom", delegate { tool.ZoomToArea(); });
			Controls.AddRange(new Control[] { listLayers, buttons });
			// The layer window opens at this size; the list keeps room above the buttons.
			Size = new System.Drawing.Size(320, 360);
		}

		private static void AddButton(Control parent, string text, EventHandler click)
		{
			Button button = new Button();
			button.Text = text;
			button.Click += click;
			parent.Controls.Add(button);
		}

		public void Init(ArrayList layers, LayeringTool tool, string text)
		{
			this.tool = tool;
			this.text = text;
			UpdateInterface(layers, new ArrayList());
		}

		public string GetText()
		{
			return text;
		}

		/// <summary>
		/// Lists the layers again; the layers of the selection are shown selected.
		/// </summary>
		public void UpdateInterface(ArrayList layers, ArrayList selectedLayers)
		{
			updating = true;
			listLayers.Items.Clear();
			foreach (Layer layer in layers)
			{
				int index = listLayers.Items.Add(layer.GetName(), layer.IsVisible());
				foreach (Layer selected in selectedLayers)
					if (selected.GetName() == layer.GetName())
						listLayers.SetSelected(index, true);
			}
			updating = false;
		}

		/// <summary>
		/// Called without a sender, it closes the layer window through the tool; as the window's Closed handler it has
		/// nothing left to do.
		/// </summary>
		public void Close(object sender, EventArgs e)
		{
			if (sender == null)
				tool.CloseLayer();
		}
	}
}
