/*
 * Edits one Direction's arrow size and its relative-or-fixed mode: ShowDirection loads the values
 * into the inputs, and Accept writes them back through one of two setters and asks for a repaint.
 */
using System.Windows.Forms;
using DriveDevelopment;
using PelviNor;

namespace Extensions
{
	/// <summary>
	/// Settings page of the heading arrows drawn on sections: their size, fixed or relative to the section.
	/// </summary>
	public class DirectionControl : SettingsControl
	{
		private Direction direction;
		private NumericUpDown numericSize = new NumericUpDown();
		private CheckBox checkBoxRelative = new CheckBox();

		public DirectionControl()
		{
			numericSize.DecimalPlaces = 1;
			numericSize.Maximum = 1000;
			checkBoxRelative.Text = "Size relative to the section";
			checkBoxRelative.AutoSize = true;
			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.Dock = DockStyle.Fill;
			panel.Controls.AddRange(new Control[] { new Label { Text = "Size" }, numericSize, checkBoxRelative });
			Controls.Add(panel);
		}

		public void ShowDirection(Direction direction)
		{
			// The reference is stored before the null check, so passing null detaches the page and
			// makes a later Accept do nothing.
			this.direction = direction;
			if (direction == null)
				return;
			// The size has to fit the box's range of 0 to 1000, or setting Value throws.
			numericSize.Value = (decimal)direction.GetSize();
			checkBoxRelative.Checked = direction.IsRelative();
		}

		public override void Accept()
		{
			if (direction == null)
				return;
			if (checkBoxRelative.Checked)
				direction.SetRelativeSize((double)numericSize.Value);
			else
				direction.SetFixedSize((double)numericSize.Value);
			Trigger(CommandsAndStates.Repaint, false);
		}
	}
}
