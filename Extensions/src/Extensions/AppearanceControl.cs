/*
 * Settings page that mirrors four view settings of the manager's view area: Init copies three
 * flags into check boxes and the translucence into a track bar, and Accept writes them back and
 * then asks for a repaint.
 */
using System.Windows.Forms;
using PelviNor;

namespace Extensions
{
	/// <summary>
	/// Settings page (test mode) of how sections look in the views: interior, translucence, section colours and segment states.
	/// </summary>
	public class AppearanceControl : SettingsControl
	{
		private CheckBox checkBoxInterior = new CheckBox();
		private CheckBox checkBoxSectionColour = new CheckBox();
		private CheckBox checkBoxSegmentStates = new CheckBox();
		private TrackBar trackBarTranslucence = new TrackBar();

		public AppearanceControl()
		{
			checkBoxInterior.Text = "Show section interior";
			checkBoxSectionColour.Text = "Draw using section colour";
			checkBoxSegmentStates.Text = "Show segment states";
			// The track bar shows translucence as a percentage, so its 0 to 100 range stands for
			// 0.0 to 1.0.
			trackBarTranslucence.Maximum = 100;
			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.Dock = DockStyle.Fill;
			panel.FlowDirection = FlowDirection.TopDown;
			panel.Controls.AddRange(new Control[] { checkBoxInterior, checkBoxSectionColour, checkBoxSegmentStates,
				new Label { Text = "Translucence" }, trackBarTranslucence });
			Controls.Add(panel);
		}

		public override void Init(ActionListener eventManager, string description, DevManager manager)
		{
			base.Init(eventManager, description, manager);
			ViewCollection views = manager.ViewArea;
			checkBoxInterior.Checked = views.ShowSectionInterior;
			checkBoxSectionColour.Checked = views.DrawUsingSectionColour;
			checkBoxSegmentStates.Checked = views.ShowSegmentStates;
			// The cast truncates, so a translucence of 0.357 shows as 35.
			trackBarTranslucence.Value = (int)(views.Translucence * 100);
		}

		public override void Accept()
		{
			ViewCollection views = manager.ViewArea;
			views.ShowSectionInterior = checkBoxInterior.Checked;
			views.DrawUsingSectionColour = checkBoxSectionColour.Checked;
			views.ShowSegmentStates = checkBoxSegmentStates.Checked;
			// Dividing by the float 100f keeps the fraction; 35 becomes 0.35, where integer
			// division would give 0.
			views.Translucence = trackBarTranslucence.Value / 100f;
			// The repaint comes after all four values are set, so the views are redrawn once with
			// the new settings.
			Trigger(CommandsAndStates.Repaint, false);
		}
	}
}
