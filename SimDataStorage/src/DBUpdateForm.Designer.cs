namespace SimDataStorage
{
    partial class DBUpdateForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DBUpdateForm));
            this.labelCurrentFile = new System.Windows.Forms.Label();
            this.labelOverall = new System.Windows.Forms.Label();
            this.progressBarOverall = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();

            this.labelCurrentFile.AutoSize = true;
            this.labelCurrentFile.Location = new System.Drawing.Point(12, 9);
            this.labelCurrentFile.Name = "labelCurrentFile";
            this.labelCurrentFile.Size = new System.Drawing.Size(57, 13);
            this.labelCurrentFile.TabIndex = 0;
            this.labelCurrentFile.Text = "Current file";

            this.labelOverall.AutoSize = true;
            this.labelOverall.Location = new System.Drawing.Point(12, 41);
            this.labelOverall.Name = "labelOverall";
            this.labelOverall.Size = new System.Drawing.Size(40, 13);
            this.labelOverall.TabIndex = 0;
            this.labelOverall.Text = "Overall";

            this.progressBarOverall.Location = new System.Drawing.Point(12, 57);
            this.progressBarOverall.Name = "progressBarOverall";
            this.progressBarOverall.Size = new System.Drawing.Size(268, 23);
            this.progressBarOverall.TabIndex = 1;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 92);
            this.Controls.Add(this.progressBarOverall);
            this.Controls.Add(this.labelOverall);
            this.Controls.Add(this.labelCurrentFile);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DBUpdateForm";
            this.ShowInTaskbar = false;
            this.Text = "Database update";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelCurrentFile;
        private System.Windows.Forms.Label labelOverall;
        private System.Windows.Forms.ProgressBar progressBarOverall;
    }
}
