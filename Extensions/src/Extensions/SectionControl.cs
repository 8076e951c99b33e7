using System.Collections;
using System.Linq;
using System.Windows.Forms;
using PelviNor;
using SyvoLia.Baseclasses;

namespace Extensions
{
	/// <summary>
	/// The dialog beside section drawing: it prompts for the next point, lists the sections picked so far and ends the
	/// section with OK (kept) or Cancel (dropped).
	/// </summary>
	public class SectionControl : SettingsControl
	{
		private Label labelPrompt = new Label();
		private ListBox listBoxRoute = new ListBox();
		private Button buttonAccept = new Button();
		private Button buttonCancel = new Button();

		public SectionControl(ActionListener listener)
		{
			eventManager = listener;
			labelPrompt.Dock = DockStyle.Top;
			labelPrompt.Height = 32;
			listBoxRoute.Dock = DockStyle.Fill;
			buttonAccept.Text = "OK";
			buttonAccept.Dock = DockStyle.Bottom;
			buttonAccept.Click += delegate { Finish(true); };
			buttonCancel.Text = "Cancel";
			buttonCancel.Dock = DockStyle.Bottom;
			buttonCancel.Click += delegate { Finish(false); };
			Controls.AddRange(new Control[] { listBoxRoute, buttonAccept, buttonCancel, labelPrompt });
		}

		public void SetText(string text)
		{
			labelPrompt.Text = text;
		}

		/// <summary>
		/// Lists the sections the new section runs along: each candidate by the names of the sections of its elements.
		/// </summary>
		public void SetRoute(ArrayList sections)
		{
			listBoxRoute.Items.Clear();
			foreach (Section section in sections)
				listBoxRoute.Items.Add(string.Join(", ", section.GetGraph().Where(g => g.Section != null).Select(g => g.Section.Name).Distinct()));
		}

		/// <summary>
		/// A section still open when the window closes is dropped.
		/// </summary>
		public override void Close()
		{
			Finish(false);
		}

		/// <summary>
		/// Ends the section once; the listener is cleared first, so the close that follows does not end it again.
		/// </summary>
		private void Finish(bool accept)
		{
			ActionListener em = eventManager;
			eventManager = null;
			if (em != null)
				em.ActionPerformed(CommandsAndStates.SectionCompleted, accept);
		}
	}
}
