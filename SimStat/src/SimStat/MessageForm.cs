using System.Windows.Forms;

namespace SimStat
{
	/// <summary>
	/// Tells the user to wait while the chosen runs are saved.
	/// </summary>
	public class MessageForm : Form
	{
		public MessageForm()
		{
			Label label = new Label();
			label.Text = "Saving the simulations, please wait...";
			label.Dock = DockStyle.Fill;
			label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			Controls.Add(label);
			ClientSize = new System.Drawing.Size(260, 60);
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Information";
		}
	}
}
