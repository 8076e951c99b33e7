/*
 * Maps three radio buttons to the three ViewLayout values. SetViewCollection checks the matching
 * button and GetViewCollection reads the checked one back. Accept reports AcceptViewLayout and
 * Close reports CancelViewLayout.
 */
using System.Windows.Forms;
using PelviNor;

namespace Extensions
{
	/// <summary>
	/// Settings page choosing how many views the drawing area shows.
	/// </summary>
	public class ViewLayoutControl : SettingsControl
	{
		private RadioButton radioOne = new RadioButton();
		private RadioButton radioTwo = new RadioButton();
		private RadioButton radioFour = new RadioButton();

		public ViewLayoutControl()
		{
			radioOne.Text = "One view";
			radioTwo.Text = "Two views";
			radioFour.Text = "Four views";
			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.Dock = DockStyle.Fill;
			panel.FlowDirection = FlowDirection.TopDown;
			// Radio buttons in one panel form a single group, so a click raises CheckedChanged on
			// both the old and the new button; the handlers below accept only on the button that
			// becomes checked.
			panel.Controls.AddRange(new Control[] { radioOne, radioTwo, radioFour });
			Controls.Add(panel);
			// The layout the user chooses is applied at once; the ones shown by SetViewCollection are not.
			foreach (RadioButton radio in panel.Controls)
				radio.CheckedChanged += delegate (object sender, System.EventArgs e) { if (IsEnabled() && ((RadioButton)sender).Checked) Accept(); };
		}

		public void SetViewCollection(ViewLayout layout)
		{
			Disable();
			radioOne.Checked = layout == ViewLayout.ONEPANEL;
			radioTwo.Checked = layout == ViewLayout.TWOPANELS;
			radioFour.Checked = layout == ViewLayout.FOURPANELS;
			Enable();
		}

		public ViewLayout GetViewCollection()
		{
			if (radioOne.Checked)
				return ViewLayout.ONEPANEL;
			// When no button is checked, as happens before the first SetViewCollection or after it
			// is given any other layout, this returns FOURPANELS.
			return radioTwo.Checked ? ViewLayout.TWOPANELS : ViewLayout.FOURPANELS;
		}

		public override void Accept()
		{
			if (eventManager != null)
				eventManager.ActionPerformed(CommandsAndStates.AcceptViewLayout);
		}

		public override void Close()
		{
			Close(CommandsAndStates.CancelViewLayout);
		}
	}
}
