using System.Windows.Forms;
using ReportSpace;

namespace SimStat
{
	/// <summary>
	/// Shows the graph of the results of a configuration.
	/// </summary>
	public class ReportForm : Form
	{
		public ReportControl RC;

		public ReportForm()
		{
			RC = new ReportControl();
			RC.Dock = DockStyle.Fill;
			Controls.Add(RC);
			ClientSize = new System.Drawing.Size(600, 400);
			StartPosition = FormStartPosition.CenterParent;
			Text = "Results";
		}
	}
}
