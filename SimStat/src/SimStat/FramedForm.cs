using System;
using System.Drawing;
using System.Windows.Forms;

namespace SimStat
{
	/// <summary>
	/// A fixed dialog with its fields in a framed panel and OK and Cancel below; OK closes it when Accept agrees.
	/// </summary>
	public class FramedForm : Form
	{
		protected ExtendedPanel.ExtendedPanel extendedPanel1;
		private Button bnOK;
		private Button bnCancel;

		public FramedForm(string text, int panelHeight)
		{
			this.extendedPanel1 = new ExtendedPanel.ExtendedPanel();
			this.bnOK = new System.Windows.Forms.Button();
			this.bnCancel = new System.Windows.Forms.Button();
			this.extendedPanel1.SetBounds(8, 8, 272, panelHeight);
			this.bnOK.Text = "OK";
			this.bnOK.SetBounds(124, panelHeight + 16, 75, 23);
			this.bnOK.Click += new System.EventHandler(this.bnOK_Click);
			this.bnCancel.Text = "Cancel";
			this.bnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bnCancel.SetBounds(205, panelHeight + 16, 75, 23);
			this.AcceptButton = this.bnOK;
			this.CancelButton = this.bnCancel;
			this.ClientSize = new System.Drawing.Size(288, panelHeight + 47);
			this.Controls.Add(this.extendedPanel1);
			this.Controls.Add(this.bnOK);
			this.Controls.Add(this.bnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = text;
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

		/// <summary>
		/// Takes over what the user entered; false keeps the dialog open.
		/// </summary>
		protected virtual bool Accept()
		{
			return true;
		}

		private void bnOK_Click(object sender, EventArgs e)
		{
			if (Accept())
				DialogResult = DialogResult.OK;
		}
	}
}
