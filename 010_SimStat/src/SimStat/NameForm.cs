using System;
using System.Drawing;
using System.Windows.Forms;

namespace SimStat
{
	/// <summary>
	/// Asks the name under which the chosen runs are saved; the answer is in dataname.
	/// </summary>
	public class NameForm : Form
	{
		public string dataname = "";
		private ExtendedPanel.ExtendedPanel extendedPanel1;
		private TextBox textName;
		private Button bnOK;
		private Button bnCancel;

		public NameForm()
		{
			InitializeComponent();
		}

		public Color FrameColor
		{
			get{ return extendedPanel1.BackColor; }
			set{ extendedPanel1.BackColor = value; }
		}

		public int CornerRadie
		{
			get{ return extendedPanel1.CornerRadie; }
			set{ extendedPanel1.CornerRadie = value; }
		}

		private void bnOK_Click(object sender, EventArgs e)
		{
			dataname = textName.Text.Trim();
			if (dataname == "") return;
			DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			this.extendedPanel1 = new ExtendedPanel.ExtendedPanel();
			this.textName = new System.Windows.Forms.TextBox();
			this.bnOK = new System.Windows.Forms.Button();
			this.bnCancel = new System.Windows.Forms.Button();
			this.extendedPanel1.SetBounds(8, 8, 272, 40);
			this.textName.SetBounds(8, 10, 256, 20);
			this.extendedPanel1.Controls.Add(this.textName);
			this.bnOK.Text = "OK";
			this.bnOK.SetBounds(124, 56, 75, 23);
			this.bnOK.Click += new System.EventHandler(this.bnOK_Click);
			this.bnCancel.Text = "Cancel";
			this.bnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bnCancel.SetBounds(205, 56, 75, 23);
			this.AcceptButton = this.bnOK;
			this.CancelButton = this.bnCancel;
			this.ClientSize = new System.Drawing.Size(288, 87);
			this.Controls.Add(this.extendedPanel1);
			this.Controls.Add(this.bnOK);
			this.Controls.Add(this.bnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Name of the saved simulations";
		}
	}
}
