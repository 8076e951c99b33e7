using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelviNor
{
	/// <summary>
	/// A progress window for long model work done in groups of steps, one caption per group.
	/// </summary>
	public class ProgressClass
	{
		private readonly string[] groups;
		private int group;
		private Form window;
		private Label label;
		private ProgressBar bar;

		public ProgressClass(string[] groups)
		{
			this.groups = groups;
			window = new Form();
			window.Text = groups.Length > 0 ? groups[0] : "";
			window.FormBorderStyle = FormBorderStyle.FixedDialog;
			window.StartPosition = FormStartPosition.CenterScreen;
			window.ClientSize = new Size(360, 60);
			window.ControlBox = false;
			label = new Label();
			label.SetBounds(10, 8, 340, 16);
			label.Text = window.Text;
			bar = new ProgressBar();
			bar.SetBounds(10, 30, 340, 20);
			window.Controls.Add(label);
			window.Controls.Add(bar);
			window.Show();
		}

		/// <summary>
		/// Steps in the current group.
		/// </summary>
		public long Maximum
		{
			get { return bar.Maximum; }
			set { bar.Maximum = (int)Math.Max(1, Math.Min(int.MaxValue, value)); bar.Value = 0; }
		}

		public void SetStepProgress(long step)
		{
			bar.Value = (int)Math.Max(0, Math.Min(bar.Maximum, step));
			Application.DoEvents();
		}

		/// <summary>
		/// Moves on to the next group, of maximum steps.
		/// </summary>
		public void NextGroup(long maximum)
		{
			if (group + 1 < groups.Length)
				label.Text = groups[++group];
			Maximum = maximum;
		}

		public void Close()
		{
			window.Close();
		}
	}
}
