using System.Windows.Forms;

namespace SimStat
{
	/// <summary>
	/// Asks the name under which the chosen runs are saved; the answer is in dataname.
	/// </summary>
	public class NameForm : FramedForm
	{
		public string dataname = "";
		private TextBox textName;

		public NameForm()
			: base("Name of the saved simulations", 40)
		{
			this.textName = new System.Windows.Forms.TextBox();
			this.textName.SetBounds(8, 10, 256, 20);
			this.extendedPanel1.Controls.Add(this.textName);
		}

		protected override bool Accept()
		{
			dataname = textName.Text.Trim();
			return dataname != "";
		}
	}
}
