using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PelviNor;
using SyvoLia.Baseclasses.Collections;
using SyvoLia.Baseclasses;

namespace Extensions
{
	/// <summary>
	/// The gap dialog: finds drawing gaps within a distance, lists the gaps and the loose fragments, and closes the
	/// checked gaps on OK.
	/// </summary>
	public class AttachControl : SettingsControl
	{
		private NumericUpDown numericDistance = new NumericUpDown();
		private ComboBox comboBoxMode = new ComboBox();
		private CheckedListBox listBoxGaps = new CheckedListBox();
		private ListBox listBoxFragments = new ListBox();
		private Label labelWarning = new Label();
		private Button buttonAccept = new Button();
		private Button buttonCancel = new Button();

		public AttachControl()
		{
			numericDistance.DecimalPlaces = 3;
			// A negative distance (the right-click Attach) finds the gaps among the selected elements only.
			numericDistance.Minimum = -1;
			numericDistance.Maximum = 10000;
			numericDistance.ValueChanged += delegate { Changed(); };
			comboBoxMode.DropDownStyle = ComboBoxStyle.DropDownList;
			foreach (AttachMode mode in Enum.GetValues(typeof(AttachMode)))
				comboBoxMode.Items.Add(mode);
			comboBoxMode.SelectedIndex = 0;
			comboBoxMode.SelectedIndexChanged += delegate { Changed(); };
			labelWarning.Text = "The drawing has hidden parts; their gaps are not shown.";
			labelWarning.Visible = false;
			buttonAccept.Text = "OK";
			buttonAccept.Click += delegate { Finish(true); };
			buttonCancel.Text = "Cancel";
			buttonCancel.Click += buttonCancel_Click;
			TableLayoutPanel panel = new TableLayoutPanel();
			panel.Dock = DockStyle.Fill;
			panel.ColumnCount = 2;
			panel.Controls.AddRange(new Control[] {
				new Label { Text = "Distance" }, numericDistance,
				new Label { Text = "Mode" }, comboBoxMode,
				new Label { Text = "Gaps" }, listBoxGaps,
				new Label { Text = "Fragments" }, listBoxFragments,
				labelWarning, new Label(), buttonAccept, buttonCancel });
			Controls.Add(panel);
		}

		public void Init(ActionListener eventManager, double distance)
		{
			numericDistance.Value = (decimal)distance;
			this.eventManager = eventManager;
		}

		public double GetDistance()
		{
			return (double)numericDistance.Value;
		}

		public AttachMode GetAttachMode()
		{
			return (AttachMode)comboBoxMode.SelectedItem;
		}

		public void SetWarning(bool hiddenParts)
		{
			labelWarning.Visible = hiddenParts;
		}

		/// <summary>
		/// Lists the gap candidates by their lengths; all start checked.
		/// </summary>
		public void SetDrawingGaps(OrderedDictionary<Guid, Graph> gaps)
		{
			listBoxGaps.Items.Clear();
			foreach (KeyValuePair<Guid, Graph> gap in gaps)
				listBoxGaps.Items.Add(string.Format("{0:0.000} m", ((Edge)gap.Value).Length), true);
		}

		public bool[] GetDrawingGaps()
		{
			bool[] selected = new bool[listBoxGaps.Items.Count];
			for (int i = 0; i < selected.Length; i++)
				selected[i] = listBoxGaps.GetItemChecked(i);
			return selected;
		}

		/// <summary>
		/// Lists the loose fragments by the names of the sections their elements belong to.
		/// </summary>
		public void SetDrawingFragments(ArrayList sections)
		{
			listBoxFragments.Items.Clear();
			foreach (Section section in sections)
				listBoxFragments.Items.Add(string.Join(", ", section.GetGraph().Where(g => g.Section != null).Select(g => g.Section.Name).Distinct()));
		}

		public void buttonCancel_Click(object sender, EventArgs e)
		{
			Finish(false);
		}

		/// <summary>
		/// A new distance or mode: the repaint searches the gaps again and lists them.
		/// </summary>
		private void Changed()
		{
			Trigger(CommandsAndStates.UpdateUserInterface, true);
		}

		private void Finish(bool accept)
		{
			ActionListener em = eventManager;
			eventManager = null;
			// The checked gaps are made the ones the accepted attachment closes.
			if (em != null && accept)
				em.ActionPerformed(CommandsAndStates.SelectDrawingFragment);
			if (em != null)
				em.ActionPerformed(CommandsAndStates.CloseManualAttachment, accept);
		}
	}
}
