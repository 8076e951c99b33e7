/*
 * Shows three number boxes and reads and writes them as whole numbers through PointSize, SizeType
 * and ViewType; Accept passes all three to the DevManager in one call and then asks the listener
 * for a repaint.
 */
using System.Windows.Forms;
using PelviNor;

namespace Extensions
{
	/// <summary>
	/// Settings page of the box drawn around selected points: its size, size type and view type.
	/// </summary>
	public class PointControl : SettingsControl
	{
		private NumericUpDown numericSize = new NumericUpDown();
		private NumericUpDown numericSizeType = new NumericUpDown();
		private NumericUpDown numericViewType = new NumericUpDown();

		public PointControl()
		{
			TableLayoutPanel panel = new TableLayoutPanel();
			panel.Dock = DockStyle.Fill;
			panel.ColumnCount = 2;
			panel.Controls.AddRange(new Control[] {
				new Label { Text = "Size" }, numericSize,
				new Label { Text = "Size type" }, numericSizeType,
				new Label { Text = "View type" }, numericViewType });
			Controls.Add(panel);
		}

		public int PointSize
		{
			get { return (int)numericSize.Value; }
			// The boxes keep the NumericUpDown default range of 0 to 100, so setting a value
			// outside it, such as 150, throws ArgumentOutOfRangeException.
			set { numericSize.Value = value; }
		}

		public int SizeType
		{
			get { return (int)numericSizeType.Value; }
			set { numericSizeType.Value = value; }
		}

		public int ViewType
		{
			get { return (int)numericViewType.Value; }
			set { numericViewType.Value = value; }
		}

		public override void Accept()
		{
			manager.SetPointIndicator(PointSize, SizeType, ViewType);
			Trigger(CommandsAndStates.Repaint, false);
		}
	}
}
