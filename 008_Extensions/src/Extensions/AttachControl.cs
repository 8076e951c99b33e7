using System;
using System.Collections;
using System.Collections.Generic;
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
			numericDistance.Maximum = 10000;
			numericDistance.ValueChanged += delegate { Changed(); };
			comboBoxMode.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxMode.DataSource = Enum.GetValues(typeof(AttachMode));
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
			this.eventManager = eventManager;
			numericDistance.Value = (decimal)distance;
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
		/// Lists the gap candidates; all start checked.
		/// </summary>
		public void SetDrawingGaps(OrderedDictionary<Guid, Graph> gaps)
		{
			listBoxGaps.Items.Clear();
			foreach (KeyValuePair<Guid, Graph> gap in gaps)
				listBoxGaps.Items.Add(gap.Value, true);
		}

		public bool[] GetDrawingGaps()
		{
			bool[] selected = new bool[listBoxGaps.Items.Count];
			for (int i = 0; i < selected.Length; i++)
				selected[i] = listBoxGaps.GetItemChecked(i);
			return selected;
		}

		public void SetDrawingFragments(ArrayList sections)
		{
			listBoxFragments.Items.Clear();
			foreach (object section in sections)
				listBoxFragments.Items.Add(section);
		}

		public void buttonCancel_Click(object sender, EventArgs e)
		{
			Finish(false);
		}

		private void Changed()
		{
			if (eventManager != null)
				eventManager.ActionPerformed(CommandsAndStates.SelectDrawingFragment);
		}

		private void Finish(bool accept)
		{
			ActionListener em = eventManager;
			eventManager = null;
			if (em != null)
				em.ActionPerformed(CommandsAndStates.CloseManualAttachment, accept);
		}
	}
}
