namespace MineSimulator.Dialog_boxes
{
    partial class FieldSelectorDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.Windows.Forms.ListBox listBoxAvailableFields;
        private System.Windows.Forms.ListBox listBoxShownFields;
        private System.Windows.Forms.Label labelAvailableFields;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonAddField;
        private System.Windows.Forms.Button buttonRemoveField;
        private System.Windows.Forms.Button buttonMoveUp;
        private System.Windows.Forms.Button buttonMoveDown;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.ComponentModel.Container components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FieldSelectorDialog));
            this.listBoxAvailableFields = new System.Windows.Forms.ListBox();
            this.listBoxShownFields = new System.Windows.Forms.ListBox();
            this.labelAvailableFields = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonAddField = new System.Windows.Forms.Button();
            this.buttonRemoveField = new System.Windows.Forms.Button();
            this.buttonMoveUp = new System.Windows.Forms.Button();
            this.buttonMoveDown = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBoxAvailableFields
            // 
            this.listBoxAvailableFields.Location = new System.Drawing.Point(8, 32);
            this.listBoxAvailableFields.Name = "listBoxAvailableFields";
            this.listBoxAvailableFields.Size = new System.Drawing.Size(168, 173);
            this.listBoxAvailableFields.TabIndex = 0;
            this.listBoxAvailableFields.SelectedIndexChanged += new System.EventHandler(this.listBoxAvailableFields_SelectedIndexChanged);
            // 
            // listBoxShownFields
            // 
            this.listBoxShownFields.Location = new System.Drawing.Point(264, 32);
            this.listBoxShownFields.Name = "listBoxShownFields";
            this.listBoxShownFields.Size = new System.Drawing.Size(168, 173);
            this.listBoxShownFields.TabIndex = 3;
            this.listBoxShownFields.SelectedIndexChanged += new System.EventHandler(this.listBoxShownFields_SelectedIndexChanged);
            // 
            // labelAvailableFields
            // 
            this.labelAvailableFields.Location = new System.Drawing.Point(8, 16);
            this.labelAvailableFields.Name = "labelAvailableFields";
            this.labelAvailableFields.Size = new System.Drawing.Size(100, 16);
            this.labelAvailableFields.TabIndex = 1;
            this.labelAvailableFields.Text = "Available fields:";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(264, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(176, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Show fields in the following order:";
            // 
            // buttonAddField
            // 
            this.buttonAddField.Enabled = false;
            this.buttonAddField.Location = new System.Drawing.Point(184, 32);
            this.buttonAddField.Name = "buttonAddField";
            this.buttonAddField.Size = new System.Drawing.Size(72, 23);
            this.buttonAddField.TabIndex = 1;
            this.buttonAddField.Text = "Add ->";
            this.buttonAddField.Click += new System.EventHandler(this.buttonAddField_Click);
            // 
            // buttonRemoveField
            // 
            this.buttonRemoveField.Enabled = false;
            this.buttonRemoveField.Location = new System.Drawing.Point(184, 64);
            this.buttonRemoveField.Name = "buttonRemoveField";
            this.buttonRemoveField.Size = new System.Drawing.Size(72, 23);
            this.buttonRemoveField.TabIndex = 2;
            this.buttonRemoveField.Text = "<- Remove";
            this.buttonRemoveField.Click += new System.EventHandler(this.buttonRemoveField_Click);
            // 
            // buttonMoveUp
            // 
            this.buttonMoveUp.Enabled = false;
            this.buttonMoveUp.Location = new System.Drawing.Point(264, 216);
            this.buttonMoveUp.Name = "buttonMoveUp";
            this.buttonMoveUp.Size = new System.Drawing.Size(72, 23);
            this.buttonMoveUp.TabIndex = 4;
            this.buttonMoveUp.Text = "Move up";
            this.buttonMoveUp.Click += new System.EventHandler(this.buttonMoveUp_Click);
            // 
            // buttonMoveDown
            // 
            this.buttonMoveDown.Enabled = false;
            this.buttonMoveDown.Location = new System.Drawing.Point(360, 216);
            this.buttonMoveDown.Name = "buttonMoveDown";
            this.buttonMoveDown.Size = new System.Drawing.Size(72, 23);
            this.buttonMoveDown.TabIndex = 5;
            this.buttonMoveDown.Text = "Move down";
            this.buttonMoveDown.Click += new System.EventHandler(this.buttonMoveDown_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(128, 248);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(72, 23);
            this.buttonOK.TabIndex = 6;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(216, 248);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(72, 23);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = "Cancel";
            // 
            // FieldSelectorDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(440, 280);
            this.Controls.Add(this.buttonAddField);
            this.Controls.Add(this.labelAvailableFields);
            this.Controls.Add(this.listBoxAvailableFields);
            this.Controls.Add(this.listBoxShownFields);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonRemoveField);
            this.Controls.Add(this.buttonMoveUp);
            this.Controls.Add(this.buttonMoveDown);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FieldSelectorDialog";
            this.Text = "Field Selector";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
