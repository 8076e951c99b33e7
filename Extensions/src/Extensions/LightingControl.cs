/*
 * Settings page whose check box shows the lighting state of the section profiles and, on Accept,
 * sets that state on all of them before a repaint.
 */
using System.Windows.Forms;
using PelviNor;
using SyvoLia.Baseclasses;

namespace Extensions
{
	/// <summary>
	/// Settings page (test mode) turning lighting on or off for the section profiles.
	/// </summary>
	public class LightingControl : SettingsControl
	{
		private CheckBox checkBoxLighting = new CheckBox();

		public LightingControl()
		{
			checkBoxLighting.Text = "Light the section surfaces";
			checkBoxLighting.Dock = DockStyle.Top;
			Controls.Add(checkBoxLighting);
		}

		public override void Init(ActionListener eventManager, string description, DevManager manager)
		{
			base.Init(eventManager, description, manager);
			// The box takes the state of the first SectionGraphics profile found; with none, it
			// stays unchecked.
			foreach (GraphicProfile profile in ViewPanel.GetProfileGraphics())
			{
				SectionGraphics graphics = profile.graphics as SectionGraphics;
				if (graphics != null)
				{
					checkBoxLighting.Checked = graphics.GetGraphics().Lights();
					break;
				}
			}
		}

		public override void Accept()
		{
			// Every SectionGraphics profile gets the same setting, even if they differed before.
			foreach (GraphicProfile profile in ViewPanel.GetProfileGraphics())
			{
				SectionGraphics graphics = profile.graphics as SectionGraphics;
				if (graphics != null)
					graphics.GetGraphics().SetLight(checkBoxLighting.Checked);
			}
			Trigger(CommandsAndStates.Repaint, false);
		}
	}
}
