namespace MineSimulator.Dialog_boxes
{
    partial class RequestSupportForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelInfo = new System.Windows.Forms.Label();
            this.labelIssuer = new System.Windows.Forms.Label();
            this.textBoxIssuerName = new System.Windows.Forms.TextBox();
            this.labelDate = new System.Windows.Forms.Label();
            this.labelErrorDescription = new System.Windows.Forms.Label();
            this.textBoxErrorDescription = new System.Windows.Forms.TextBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(104, 198);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "Send mail";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(12, 9);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(260, 37);
            this.labelInfo.TabIndex = 1;
            this.labelInfo.Text = "This will send the current opened simulation in a file to Oremark support.";
            // 
            // labelIssuer
            // 
            this.labelIssuer.AutoSize = true;
            this.labelIssuer.Location = new System.Drawing.Point(12, 46);
            this.labelIssuer.Name = "labelIssuer";
            this.labelIssuer.Size = new System.Drawing.Size(80, 13);
            this.labelIssuer.TabIndex = 2;
            this.labelIssuer.Text = "Name of issuer:";
            // 
            // textBoxIssuerName
            // 
            this.textBoxIssuerName.Location = new System.Drawing.Point(113, 43);
            this.textBoxIssuerName.Name = "textBoxIssuerName";
            this.textBoxIssuerName.Size = new System.Drawing.Size(159, 20);
            this.textBoxIssuerName.TabIndex = 3;
            // 
            // labelDate
            // 
            this.labelDate.AutoSize = true;
            this.labelDate.Location = new System.Drawing.Point(12, 75);
            this.labelDate.Name = "labelDate";
            this.labelDate.Size = new System.Drawing.Size(33, 13);
            this.labelDate.TabIndex = 2;
            this.labelDate.Text = "Date:";
            // 
            // labelErrorDescription
            // 
            this.labelErrorDescription.AutoSize = true;
            this.labelErrorDescription.Location = new System.Drawing.Point(12, 104);
            this.labelErrorDescription.Name = "labelErrorDescription";
            this.labelErrorDescription.Size = new System.Drawing.Size(86, 13);
            this.labelErrorDescription.TabIndex = 2;
            this.labelErrorDescription.Text = "Error description:";
            // 
            // textBoxErrorDescription
            // 
            this.textBoxErrorDescription.Location = new System.Drawing.Point(15, 120);
            this.textBoxErrorDescription.Multiline = true;
            this.textBoxErrorDescription.Name = "textBoxErrorDescription";
            this.textBoxErrorDescription.Size = new System.Drawing.Size(353, 72);
            this.textBoxErrorDescription.TabIndex = 3;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(185, 198);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // RequestSupportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(380, 230);
            this.Controls.Add(this.textBoxErrorDescription);
            this.Controls.Add(this.textBoxIssuerName);
            this.Controls.Add(this.labelErrorDescription);
            this.Controls.Add(this.labelDate);
            this.Controls.Add(this.labelIssuer);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "RequestSupportForm";
            this.Text = "Request Support";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.Label labelIssuer;
        private System.Windows.Forms.TextBox textBoxIssuerName;
        private System.Windows.Forms.Label labelDate;
        private System.Windows.Forms.Label labelErrorDescription;
        private System.Windows.Forms.TextBox textBoxErrorDescription;
        private System.Windows.Forms.Button buttonCancel;
    }
}
