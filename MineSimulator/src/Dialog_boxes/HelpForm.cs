using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MineSimulator.Dialog_boxes
{
	/// <summary>
	/// A window holding only a size, an icon and a caption set by the designer. It has no child
	/// controls.
	/// </summary>
	public class HelpForm : System.Windows.Forms.Form
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public HelpForm(string helpUrl)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// InitializeComponent never creates the container, so components stays null here
				// and this check is needed.
				if (components != null) 
				{
					components.Dispose();
				}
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(HelpForm));
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(504, 502);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "HelpForm";
			this.Text = "Form1";

		}
		#endregion

		private void button1_Click(object sender, System.EventArgs e)
		{
			Console.WriteLine("Button clicked!");
		}

	}
}
