/*
 * A dialog that edits the sign, weight and reverse flag of an OutDataItem. The constructor copies
 * the item's values into the controls. The OK handler parses the weight and writes all three
 * values back into Param, which is the caller's own object. Cancel writes nothing, so the item
 * stays unchanged.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SimStat
{
	/// <summary>
	/// Summary description for SetOutForm.
	/// </summary>
	public class SetOutForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.Container components = null;
		public OutDataItem Param;
		private System.Windows.Forms.Button bnOK;
		private System.Windows.Forms.Button bnCancel;
		private System.Windows.Forms.RadioButton rbnPositive;
		private System.Windows.Forms.RadioButton rbnNegative;
		private System.Windows.Forms.TextBox textWeight;
		private System.Windows.Forms.TextBox textFormula;
		private System.Windows.Forms.CheckBox cbReverse;
		private ExtendedPanel.ExtendedPanel extendedPanel1;

		public string Formula;

		/// <summary>
		/// FrameColor and CornerRadie pass straight through to the panel that holds the controls.
		/// </summary>
		public System.Drawing.Color FrameColor
		{
			get{ return extendedPanel1.BackColor; }
			set{extendedPanel1.BackColor = value;}
		}
		
		public int CornerRadie
		{
			get{ return extendedPanel1.CornerRadie; }
			set{extendedPanel1.CornerRadie = value;}
		}      
		/// <summary>
		/// s only fills the formula box, which is hidden.
		/// </summary>
		public SetOutForm(OutDataItem param, string s)
		{
			InitializeComponent();
			Param = param;
			// Both buttons are set because the designer checks Positive by default.
			rbnPositive.Checked = param.sign;
			rbnNegative.Checked = !param.sign;
			// The default number format shows a weight of 1 as "1".
			textWeight.Text = String.Format("{0}",param.weight);
			textFormula.Text = s;
			cbReverse.Checked = param.rev;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null) 
				{
					components.Dispose();
				}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.bnOK = new System.Windows.Forms.Button();
			this.bnCancel = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.rbnNegative = new System.Windows.Forms.RadioButton();
			this.rbnPositive = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.textWeight = new System.Windows.Forms.TextBox();
			this.cbReverse = new System.Windows.Forms.CheckBox();
			this.textFormula = new System.Windows.Forms.TextBox();
			this.extendedPanel1 = new ExtendedPanel.ExtendedPanel();
			this.groupBox1.SuspendLayout();
			this.extendedPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// bnOK
			// 
			this.bnOK.BackColor = System.Drawing.Color.Transparent;
			this.bnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bnOK.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bnOK.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bnOK.Location = new System.Drawing.Point(16, 176);
			this.bnOK.Name = "bnOK";
			this.bnOK.TabIndex = 6;
			this.bnOK.Text = "OK";
			this.bnOK.Click += new System.EventHandler(this.bnOK_Click);
			// 
			// bnCancel
			// 
			this.bnCancel.BackColor = System.Drawing.Color.Transparent;
			this.bnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bnCancel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bnCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bnCancel.Location = new System.Drawing.Point(96, 176);
			this.bnCancel.Name = "bnCancel";
			this.bnCancel.TabIndex = 7;
			this.bnCancel.Text = "Cancel";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.rbnNegative);
			this.groupBox1.Controls.Add(this.rbnPositive);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(152, 112);
			this.groupBox1.TabIndex = 8;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Sign";
			// 
			// rbnNegative
			// 
			this.rbnNegative.Location = new System.Drawing.Point(16, 64);
			this.rbnNegative.Name = "rbnNegative";
			this.rbnNegative.TabIndex = 1;
			this.rbnNegative.Text = "Negative";
			// 
			// rbnPositive
			// 
			this.rbnPositive.Checked = true;
			this.rbnPositive.Location = new System.Drawing.Point(16, 32);
			this.rbnPositive.Name = "rbnPositive";
			this.rbnPositive.TabIndex = 0;
			this.rbnPositive.TabStop = true;
			this.rbnPositive.Text = "Positive";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 128);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 23);
			this.label1.TabIndex = 9;
			this.label1.Text = "Weight";
			// 
			// textWeight
			// 
			this.textWeight.Location = new System.Drawing.Point(64, 128);
			this.textWeight.Name = "textWeight";
			this.textWeight.Size = new System.Drawing.Size(48, 20);
			this.textWeight.TabIndex = 10;
			this.textWeight.Text = "1";
			// 
			// cbReverse
			// 
			this.cbReverse.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.cbReverse.Location = new System.Drawing.Point(128, 128);
			this.cbReverse.Name = "cbReverse";
			this.cbReverse.TabIndex = 11;
			this.cbReverse.Text = "Reverse";
			this.cbReverse.Visible = false;
			// 
			// textFormula
			// 
			this.textFormula.Location = new System.Drawing.Point(120, 40);
			this.textFormula.Multiline = true;
			this.textFormula.Name = "textFormula";
			this.textFormula.ReadOnly = true;
			this.textFormula.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textFormula.Size = new System.Drawing.Size(320, 56);
			this.textFormula.TabIndex = 12;
			this.textFormula.Text = "";
			this.textFormula.Visible = false;
			// 
			// extendedPanel1
			// 
			this.extendedPanel1.BorderColor = System.Drawing.Color.Gray;
			this.extendedPanel1.CaptionColorOne = System.Drawing.Color.White;
			this.extendedPanel1.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
			this.extendedPanel1.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.extendedPanel1.CaptionTextColor = System.Drawing.Color.Black;
			this.extendedPanel1.Controls.Add(this.groupBox1);
			this.extendedPanel1.Controls.Add(this.label1);
			this.extendedPanel1.Controls.Add(this.textWeight);
			this.extendedPanel1.Controls.Add(this.cbReverse);
			this.extendedPanel1.Controls.Add(this.textFormula);
			this.extendedPanel1.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanel1.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanel1.Location = new System.Drawing.Point(8, 8);
			this.extendedPanel1.Name = "extendedPanel1";
			this.extendedPanel1.ShowCaption = false;
			this.extendedPanel1.Size = new System.Drawing.Size(168, 160);
			this.extendedPanel1.TabIndex = 13;
			// 
			// SetOutForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.bnCancel;
			this.ClientSize = new System.Drawing.Size(186, 208);
			this.Controls.Add(this.extendedPanel1);
			this.Controls.Add(this.bnCancel);
			this.Controls.Add(this.bnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SetOutForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Set Output";
			this.groupBox1.ResumeLayout(false);
			this.extendedPanel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The fields are written only after the weight parses. For example, "abc" throws
		/// FormatException, so the dialog stays open with focus on the weight box and Param is
		/// untouched.
		/// </summary>
		private void bnOK_Click(object sender, System.EventArgs e)
		{
			double w;
			try
			{
				w = Convert.ToDouble(textWeight.Text);
			}
			catch (FormatException)
			{
				// The OK button's DialogResult would close the form, so it is reset to None to
				// keep the dialog open.
				this.DialogResult = DialogResult.None;
				textWeight.Focus();
				return;
			}
			catch (OverflowException)
			{
				this.DialogResult = DialogResult.None;
				textWeight.Focus();
				return;
			}
			Param.sign = rbnPositive.Checked;
			Param.weight = w;
			// cbReverse is hidden, so this writes back the value the constructor loaded.
			Param.rev = cbReverse.Checked;
		}
	}
}
