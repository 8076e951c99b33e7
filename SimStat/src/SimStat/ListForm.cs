using System.Windows.Forms;

namespace SimStat
{
	/// <summary>
	/// Window of the panel that lists simulations.
	/// </summary>
	public class ListForm : Form
	{
	}
}
