/*
 * Edits a Grid's size, line interval, ground level and auto-size flag: ShowGrid copies the grid's
 * values into the inputs, and Accept writes them back and asks for a repaint.
 */
using System.Windows.Forms;
using PelviNor;

namespace Extensions
{
	/// <summary>
	/// Settings page of the background grid: size, line interval, ground level and automatic size.
	/// </summary>
	public class GridControl : SettingsControl
	{
		private Grid grid;
		private NumericUpDown numericSize = new NumericUpDown();
		private NumericUpDown numericInterval = new NumericUpDown();
		private NumericUpDown numericGround = new NumericUpDown();
		private CheckBox checkBoxAuto = new CheckBox();

		public GridControl()
		{
			numericSize.Maximum = 1000000;
			numericInterval.Maximum = 100000;
			numericGround.Minimum = -100000;
			numericGround.Maximum = 100000;
			numericGround.DecimalPlaces = 1;
			checkBoxAuto.Text = "Size to the drawing";
			checkBoxAuto.AutoSize = true;
			TableLayoutPanel panel = new TableLayoutPanel();
			panel.Dock = DockStyle.Fill;
			panel.ColumnCount = 2;
			panel.Controls.AddRange(new Control[] {
				new Label { Text = "Size" }, numericSize,
				new Label { Text = "Line interval" }, numericInterval,
				new Label { Text = "Ground level" }, numericGround,
				checkBoxAuto });
			Controls.Add(panel);
		}

		/// <summary>
		/// Shows the values of the grid this page edits.
		/// </summary>
		public void ShowGrid(Grid grid)
		{
			// Stored before the null check, so null detaches the page and Accept then does
			// nothing; each value must fit its box's range or setting Value throws.
			this.grid = grid;
			if (grid == null)
				return;
			numericSize.Value = grid.GetSize();
			numericInterval.Value = grid.GetLineInterval();
			numericGround.Value = (decimal)grid.GetGround();
			checkBoxAuto.Checked = grid.IsAutoSize();
		}

		public override void Accept()
		{
			if (grid == null)
				return;
			// Size and interval have no decimal places and go in as ints; the auto-size flag goes
			// through the bool overload of SetSize after them.
			grid.SetSize((int)numericSize.Value, (int)numericInterval.Value);
			grid.SetGround((double)numericGround.Value);
			grid.SetSize(checkBoxAuto.Checked);
			Trigger(CommandsAndStates.Repaint, false);
		}

		public override void Close()
		{
			// Closing passes the grid page's own close command.
			Close(CommandsAndStates.CloseGridProperties);
		}
	}
}
