using System;
using System.Windows.Forms;
using PelviNor;

namespace Extensions
{
	/// <summary>
	/// Base of the property panels the layout editor opens: it holds the listener the panel reports to, its caption and
	/// the DevManager, and gives the panel its Accept/Cancel/Apply/Open/Close steps.
	/// </summary>
	public class SettingsControl : UserControl
	{
		protected ActionListener eventManager;
		protected DevManager manager;
		private string description = "";
		private bool enabled = true;

		/// <summary>
		/// The panel fills where it is shown: its page of the settings dialog or its own window.
		/// </summary>
		public SettingsControl()
		{
			Dock = DockStyle.Fill;
		}

		/// <summary>
		/// Initializes this control with a manager and caption.
		/// </summary>
		/// <param name="eventManager">The ActionListener to pass events to.</param>
		/// <param name="description">The description to use as a caption.</param>
		/// <param name="manager">The DevManager to pass events to which this panel changes.</param>
		public virtual void Init(ActionListener eventManager, string description, DevManager manager)
		{
			this.eventManager = eventManager;
			this.description = description;
			this.manager = manager;
		}

		/// <summary>
		/// The caption of this panel.
		/// </summary>
		public string GetText()
		{
			return description;
		}

		public virtual void Accept()
		{
		}

		public virtual void Cancel()
		{
		}

		public virtual void Apply()
		{
		}

		public virtual void Open(object values)
		{
		}

		public virtual void Close()
		{
		}

		/// <summary>
		/// Closes the panel when the form holding it closes.
		/// </summary>
		public void Close(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Lets the scene go on when the form holding the panel is activated again.
		/// </summary>
		public void Resume(object sender, EventArgs e)
		{
			if (eventManager != null)
				eventManager.ActionPerformed(CommandsAndStates.ResumeCommand);
		}

		/// <summary>
		/// Tells the listener that the panel closes with the given command.
		/// </summary>
		protected void Close(CommandsAndStates command)
		{
			if (eventManager != null)
				eventManager.ActionPerformed(command);
		}

		protected virtual void Reset()
		{
		}

		protected void Trigger(CommandsAndStates command)
		{
			if (eventManager != null)
				eventManager.ActionPerformed(command);
		}

		protected void Trigger(CommandsAndStates command, bool accept)
		{
			if (eventManager != null)
				eventManager.ActionPerformed(command, accept);
		}

		protected void Trigger(CommandsAndStates command, int selected)
		{
			if (eventManager != null)
				eventManager.ActionPerformed(command, selected);
		}

		/// <summary>
		/// While disabled, the panel's change handlers leave the values they see alone.
		/// </summary>
		protected void Disable()
		{
			enabled = false;
		}

		protected void Enable()
		{
			enabled = true;
		}

		public bool IsEnabled()
		{
			return enabled;
		}
	}
}
