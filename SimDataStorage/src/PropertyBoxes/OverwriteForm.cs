/*
 * Asks whether to overwrite an object through a modal dialog with five buttons, each setting a
 * DialogResult the caller reads: Yes, OK for "Yes to all", No, Ignore for "No to all" and Cancel
 * for "Do not import". The static Show builds the form, sets its title and returns the chosen
 * result.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SimDataStorage.PropertyBoxes {
	public class OverwriteForm : System.Windows.Forms.Form {
        private System.Windows.Forms.Button buttonYes;
		private System.Windows.Forms.Button buttonNo;
		private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonYes2All;
        private System.Windows.Forms.Label labelCaption;
        private System.Windows.Forms.Button button1;
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// defaultButton picks the AcceptButton: 0 for Yes, 1 for "Yes to all" and 2 for No; any
        /// other value, such as 3 or -1, selects "Do not import".
        /// </summary>
        public OverwriteForm(string text, int defaultButton) {
			InitializeComponent();
            // The form's own icon stays unless DataStorage.DialogIcon is set.
            if(DataStorage.DialogIcon != null)
                this.Icon = DataStorage.DialogIcon;
            labelCaption.Text = text;
            switch(defaultButton) {
                case 0:
                    this.AcceptButton = this.buttonYes;
                    break;
                case 1:
                    this.AcceptButton = this.buttonYes2All;
                    break;
                case 2:
                    this.AcceptButton = this.buttonNo;
                    break;
                default:
                    this.AcceptButton = this.buttonCancel;
                    break;
            }
		}

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        public string LabelText {
            get{ return labelCaption.Text;}
            set{ labelCaption.Text = value;}
        }

		#region Windows Form Designer generated code
		private void InitializeComponent() {
            this.buttonYes = new System.Windows.Forms.Button();
            this.buttonNo = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonYes2All = new System.Windows.Forms.Button();
            this.labelCaption = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonYes
            // 
            this.buttonYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.buttonYes.Location = new System.Drawing.Point(8, 40);
            this.buttonYes.Name = "buttonYes";
            this.buttonYes.Size = new System.Drawing.Size(75, 23);
            this.buttonYes.TabIndex = 0;
            this.buttonYes.Text = "Yes";
            // 
            // buttonNo
            // 
            this.buttonNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.buttonNo.Location = new System.Drawing.Point(168, 40);
            this.buttonNo.Name = "buttonNo";
            this.buttonNo.Size = new System.Drawing.Size(75, 23);
            this.buttonNo.TabIndex = 0;
            this.buttonNo.Text = "No";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(329, 40);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(89, 23);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "Do not import";
            // 
            // buttonYes2All
            // 
            this.buttonYes2All.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonYes2All.Location = new System.Drawing.Point(88, 40);
            this.buttonYes2All.Name = "buttonYes2All";
            this.buttonYes2All.Size = new System.Drawing.Size(75, 23);
            this.buttonYes2All.TabIndex = 0;
            this.buttonYes2All.Text = "Yes to all";
            // 
            // labelCaption
            // 
            this.labelCaption.Location = new System.Drawing.Point(5, 9);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new System.Drawing.Size(413, 26);
            this.labelCaption.TabIndex = 1;
            this.labelCaption.Text = "label1";
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.button1.Location = new System.Drawing.Point(249, 40);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "No to all";
            // 
            // OverwriteForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(430, 70);
            this.Controls.Add(this.labelCaption);
            this.Controls.Add(this.buttonYes);
            this.Controls.Add(this.buttonNo);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonYes2All);
            this.Name = "OverwriteForm";
            this.Text = "Overwrite object";
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Closing the dialog without pressing a button also returns Cancel, the same result as "Do
        /// not import".
        /// </summary>
        public static DialogResult Show(string text, string caption, int defaultButton)
        {
            OverwriteForm form = new OverwriteForm(text, defaultButton);
            form.Text = caption;
            return form.ShowDialog();
        }
	}
}
