namespace SimDataStorage.PropertyBoxes
{
  partial class UserDefinedActivitiesForm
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
      this.panel1 = new System.Windows.Forms.Panel();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonOK = new System.Windows.Forms.Button();
      this.allowedActivitiesControl1 = new SimDataStorage.Controls.AllowedActivitiesControl();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.buttonCancel);
      this.panel1.Controls.Add(this.buttonOK);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panel1.Location = new System.Drawing.Point(0, 30);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(284, 45);
      this.panel1.TabIndex = 0;
      // 
      // buttonCancel
      // 
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Location = new System.Drawing.Point(197, 10);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(75, 23);
      this.buttonCancel.TabIndex = 1;
      this.buttonCancel.Text = "Cancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      // 
      // buttonOK
      // 
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOK.Location = new System.Drawing.Point(99, 10);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(75, 23);
      this.buttonOK.TabIndex = 1;
      this.buttonOK.Text = "OK";
      this.buttonOK.UseVisualStyleBackColor = true;
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // allowedActivitiesControl1
      // 
      this.allowedActivitiesControl1.AllowConfigureUserDefinedActivties = false;
      this.allowedActivitiesControl1.AllowUserDefinedActivties = true;
      this.allowedActivitiesControl1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.allowedActivitiesControl1.Location = new System.Drawing.Point(0, 0);
      this.allowedActivitiesControl1.Name = "allowedActivitiesControl1";
      this.allowedActivitiesControl1.Size = new System.Drawing.Size(284, 30);
      this.allowedActivitiesControl1.TabIndex = 1;
      // 
      // UserDefinedActivitiesForm
      // 
      this.AcceptButton = this.buttonOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.buttonCancel;
      this.ClientSize = new System.Drawing.Size(284, 75);
      this.Controls.Add(this.allowedActivitiesControl1);
      this.Controls.Add(this.panel1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Name = "UserDefinedActivitiesForm";
      this.Text = "UserDefinedActivitiesForm";
      this.Load += new System.EventHandler(this.UserDefinedActivitiesForm_Load);
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonOK;
    private SimDataStorage.Controls.AllowedActivitiesControl allowedActivitiesControl1;
  }
}
