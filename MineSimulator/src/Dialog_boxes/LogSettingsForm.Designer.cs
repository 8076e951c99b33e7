namespace MineSimulator.Dialog_boxes
{
    partial class LogSettingsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogSettingsForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelControls = new ExtendedPanel.ExtendedPanel();
            this.buttonBrowsePath = new System.Windows.Forms.Button();
            this.textBoxLogPath = new System.Windows.Forms.TextBox();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.groupBoxConfiguration = new System.Windows.Forms.GroupBox();
            this.textBoxFilename = new System.Windows.Forms.TextBox();
            this.labelFilename = new System.Windows.Forms.Label();
            this.textBoxTime = new C1.Win.C1Input.C1NumericEdit();
            this.labelTime = new System.Windows.Forms.Label();
            this.checkBoxEnable = new System.Windows.Forms.CheckBox();
            this.listBoxLogFields = new System.Windows.Forms.ListBox();
            this.listBoxAvailableFields = new System.Windows.Forms.ListBox();
            this.buttonRemoveFromCycle = new System.Windows.Forms.Button();
            this.buttonAdd2Cycle = new System.Windows.Forms.Button();
            this.labelLogFields = new System.Windows.Forms.Label();
            this.labelInfotext = new System.Windows.Forms.Label();
            this.labelAvailableFields = new System.Windows.Forms.Label();
            this.buttonProperties = new System.Windows.Forms.Button();
            this.buttonNew = new System.Windows.Forms.Button();
            this.labelPath = new System.Windows.Forms.Label();
            this.buttonRename = new System.Windows.Forms.Button();
            this.labelConfigurations = new System.Windows.Forms.Label();
            this.listBoxConfigurations = new System.Windows.Forms.ListBox();
            this.folderBrowserDialogBasePath = new System.Windows.Forms.FolderBrowserDialog();
            this.panelControls.SuspendLayout();
            this.groupBoxConfiguration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTime)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.BackColor = System.Drawing.Color.Transparent;
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(242, 370);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(64, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = false;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = System.Drawing.Color.Transparent;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(334, 370);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(64, 23);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = false;
            // 
            // panelControls
            // 
            this.panelControls.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(212)))), ((int)(((byte)(255)))));
            this.panelControls.BorderColor = System.Drawing.Color.Gray;
            this.panelControls.CaptionColorOne = System.Drawing.Color.White;
            this.panelControls.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelControls.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelControls.CaptionTextColor = System.Drawing.Color.Black;
            this.panelControls.Controls.Add(this.buttonBrowsePath);
            this.panelControls.Controls.Add(this.textBoxLogPath);
            this.panelControls.Controls.Add(this.buttonRemove);
            this.panelControls.Controls.Add(this.groupBoxConfiguration);
            this.panelControls.Controls.Add(this.buttonNew);
            this.panelControls.Controls.Add(this.labelPath);
            this.panelControls.Controls.Add(this.buttonRename);
            this.panelControls.Controls.Add(this.labelConfigurations);
            this.panelControls.Controls.Add(this.listBoxConfigurations);
            this.panelControls.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelControls.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelControls.Location = new System.Drawing.Point(12, 12);
            this.panelControls.Name = "panelControls";
            this.panelControls.ShowCaption = false;
            this.panelControls.Size = new System.Drawing.Size(673, 352);
            this.panelControls.TabIndex = 2;
            // 
            // buttonBrowsePath
            // 
            this.buttonBrowsePath.BackColor = System.Drawing.Color.Transparent;
            this.buttonBrowsePath.Location = new System.Drawing.Point(216, 281);
            this.buttonBrowsePath.Name = "buttonBrowsePath";
            this.buttonBrowsePath.Size = new System.Drawing.Size(24, 20);
            this.buttonBrowsePath.TabIndex = 14;
            this.buttonBrowsePath.Text = "...";
            this.buttonBrowsePath.UseVisualStyleBackColor = false;
            this.buttonBrowsePath.Click += new System.EventHandler(this.buttonBrowsePath_Click);
            // 
            // textBoxLogPath
            // 
            this.textBoxLogPath.Location = new System.Drawing.Point(88, 281);
            this.textBoxLogPath.Name = "textBoxLogPath";
            this.textBoxLogPath.Size = new System.Drawing.Size(122, 20);
            this.textBoxLogPath.TabIndex = 13;
            this.textBoxLogPath.TextChanged += new System.EventHandler(this.textBoxLogPath_TextChanged);
            // 
            // buttonRemove
            // 
            this.buttonRemove.BackColor = System.Drawing.Color.Transparent;
            this.buttonRemove.Enabled = false;
            this.buttonRemove.Location = new System.Drawing.Point(8, 104);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(64, 23);
            this.buttonRemove.TabIndex = 2;
            this.buttonRemove.Text = "Remove...";
            this.buttonRemove.UseVisualStyleBackColor = false;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // groupBoxConfiguration
            // 
            this.groupBoxConfiguration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBoxConfiguration.Controls.Add(this.textBoxFilename);
            this.groupBoxConfiguration.Controls.Add(this.textBoxTime);
            this.groupBoxConfiguration.Controls.Add(this.checkBoxEnable);
            this.groupBoxConfiguration.Controls.Add(this.listBoxLogFields);
            this.groupBoxConfiguration.Controls.Add(this.listBoxAvailableFields);
            this.groupBoxConfiguration.Controls.Add(this.buttonRemoveFromCycle);
            this.groupBoxConfiguration.Controls.Add(this.buttonAdd2Cycle);
            this.groupBoxConfiguration.Controls.Add(this.labelLogFields);
            this.groupBoxConfiguration.Controls.Add(this.labelInfotext);
            this.groupBoxConfiguration.Controls.Add(this.labelAvailableFields);
            this.groupBoxConfiguration.Controls.Add(this.buttonProperties);
            this.groupBoxConfiguration.Controls.Add(this.labelTime);
            this.groupBoxConfiguration.Controls.Add(this.labelFilename);
            this.groupBoxConfiguration.Location = new System.Drawing.Point(248, 16);
            this.groupBoxConfiguration.Name = "groupBoxConfiguration";
            this.groupBoxConfiguration.Size = new System.Drawing.Size(409, 320);
            this.groupBoxConfiguration.TabIndex = 4;
            this.groupBoxConfiguration.TabStop = false;
            this.groupBoxConfiguration.Text = "Log configuration properties";
            // 
            // textBoxFilename
            // 
            this.textBoxFilename.Location = new System.Drawing.Point(309, 40);
            this.textBoxFilename.Name = "textBoxFilename";
            this.textBoxFilename.Size = new System.Drawing.Size(94, 20);
            this.textBoxFilename.TabIndex = 12;
            this.textBoxFilename.Visible = false;
            this.textBoxFilename.TextChanged += new System.EventHandler(this.textBoxFilename_TextChanged);
            // 
            // labelFilename
            // 
            this.labelFilename.Location = new System.Drawing.Point(251, 44);
            this.labelFilename.Name = "labelFilename";
            this.labelFilename.Size = new System.Drawing.Size(71, 16);
            this.labelFilename.TabIndex = 11;
            this.labelFilename.Text = "File name:";
            this.labelFilename.Visible = false;
            // 
            // textBoxTime
            // 
            this.textBoxTime.Location = new System.Drawing.Point(136, 40);
            this.textBoxTime.Name = "textBoxTime";
            this.textBoxTime.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                            1,
                            0,
                            0,
                            0}), null, true, true)});
            this.textBoxTime.Size = new System.Drawing.Size(76, 20);
            this.textBoxTime.TabIndex = 10;
            this.textBoxTime.Tag = null;
            this.textBoxTime.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxTime.ValueChanged += new System.EventHandler(this.textBoxTime_ValueChanged);
            // 
            // labelTime
            // 
            this.labelTime.Location = new System.Drawing.Point(16, 44);
            this.labelTime.Name = "labelTime";
            this.labelTime.Size = new System.Drawing.Size(131, 16);
            this.labelTime.TabIndex = 9;
            this.labelTime.Text = "Time between logs (s):";
            // 
            // checkBoxEnable
            // 
            this.checkBoxEnable.AutoSize = true;
            this.checkBoxEnable.Location = new System.Drawing.Point(19, 24);
            this.checkBoxEnable.Name = "checkBoxEnable";
            this.checkBoxEnable.Size = new System.Drawing.Size(95, 17);
            this.checkBoxEnable.TabIndex = 8;
            this.checkBoxEnable.Text = "Enable this log";
            this.checkBoxEnable.UseVisualStyleBackColor = true;
            this.checkBoxEnable.CheckedChanged += new System.EventHandler(this.checkBoxEnable_CheckedChanged);
            // 
            // listBoxLogFields
            // 
            this.listBoxLogFields.AllowDrop = true;
            this.listBoxLogFields.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listBoxLogFields.Location = new System.Drawing.Point(19, 98);
            this.listBoxLogFields.Name = "listBoxLogFields";
            this.listBoxLogFields.Size = new System.Drawing.Size(197, 186);
            this.listBoxLogFields.TabIndex = 7;
            this.listBoxLogFields.DragOver += new System.Windows.Forms.DragEventHandler(this.listBoxLogFields_DragOver);
            this.listBoxLogFields.SelectedIndexChanged += new System.EventHandler(this.listBoxLogFields_SelectedIndexChanged);
            this.listBoxLogFields.DragDrop += new System.Windows.Forms.DragEventHandler(this.listBoxLogFields_DragDrop);
            this.listBoxLogFields.DoubleClick += new System.EventHandler(this.listBoxLogFieldsInConfiguration_DoubleClick);
            this.listBoxLogFields.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listBoxLogFieldsInConfiguration_MouseMove);
            this.listBoxLogFields.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listBoxLogFields_MouseDown);
            this.listBoxLogFields.DragEnter += new System.Windows.Forms.DragEventHandler(this.listBoxLogFields_DragEnter);
            // 
            // listBoxAvailableFields
            // 
            this.listBoxAvailableFields.AllowDrop = true;
            this.listBoxAvailableFields.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listBoxAvailableFields.Location = new System.Drawing.Point(254, 98);
            this.listBoxAvailableFields.Name = "listBoxAvailableFields";
            this.listBoxAvailableFields.Size = new System.Drawing.Size(149, 186);
            this.listBoxAvailableFields.Sorted = true;
            this.listBoxAvailableFields.TabIndex = 3;
            this.listBoxAvailableFields.SelectedIndexChanged += new System.EventHandler(this.listBoxAvailableFields_SelectedIndexChanged);
            this.listBoxAvailableFields.DragDrop += new System.Windows.Forms.DragEventHandler(this.listBoxLogFields_DragDrop);
            this.listBoxAvailableFields.DoubleClick += new System.EventHandler(this.listBoxLogFields_DoubleClick);
            this.listBoxAvailableFields.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listBoxLogFieldsInConfiguration_MouseMove);
            this.listBoxAvailableFields.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listBoxLogFields_MouseDown);
            this.listBoxAvailableFields.DragEnter += new System.Windows.Forms.DragEventHandler(this.listBoxLogFields_DragEnter);
            // 
            // buttonRemoveFromCycle
            // 
            this.buttonRemoveFromCycle.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonRemoveFromCycle.BackColor = System.Drawing.Color.Transparent;
            this.buttonRemoveFromCycle.Enabled = false;
            this.buttonRemoveFromCycle.Location = new System.Drawing.Point(222, 196);
            this.buttonRemoveFromCycle.Name = "buttonRemoveFromCycle";
            this.buttonRemoveFromCycle.Size = new System.Drawing.Size(24, 23);
            this.buttonRemoveFromCycle.TabIndex = 2;
            this.buttonRemoveFromCycle.Text = ">";
            this.buttonRemoveFromCycle.UseVisualStyleBackColor = false;
            this.buttonRemoveFromCycle.Click += new System.EventHandler(this.buttonRemoveFromConfiguration_Click);
            // 
            // buttonAdd2Cycle
            // 
            this.buttonAdd2Cycle.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonAdd2Cycle.BackColor = System.Drawing.Color.Transparent;
            this.buttonAdd2Cycle.Enabled = false;
            this.buttonAdd2Cycle.Location = new System.Drawing.Point(222, 158);
            this.buttonAdd2Cycle.Name = "buttonAdd2Cycle";
            this.buttonAdd2Cycle.Size = new System.Drawing.Size(24, 23);
            this.buttonAdd2Cycle.TabIndex = 1;
            this.buttonAdd2Cycle.Text = "<";
            this.buttonAdd2Cycle.UseVisualStyleBackColor = false;
            this.buttonAdd2Cycle.Click += new System.EventHandler(this.buttonAdd2Configuration_Click);
            // 
            // labelLogFields
            // 
            this.labelLogFields.Location = new System.Drawing.Point(16, 79);
            this.labelLogFields.Name = "labelLogFields";
            this.labelLogFields.Size = new System.Drawing.Size(100, 16);
            this.labelLogFields.TabIndex = 2;
            this.labelLogFields.Text = "Configured fields";
            // 
            // labelInfotext
            // 
            this.labelInfotext.Location = new System.Drawing.Point(133, 129);
            this.labelInfotext.Name = "labelInfotext";
            this.labelInfotext.Size = new System.Drawing.Size(200, 64);
            this.labelInfotext.TabIndex = 2;
            this.labelInfotext.Text = "No configuration selected";
            this.labelInfotext.Visible = false;
            // 
            // labelAvailableFields
            // 
            this.labelAvailableFields.Location = new System.Drawing.Point(251, 79);
            this.labelAvailableFields.Name = "labelAvailableFields";
            this.labelAvailableFields.Size = new System.Drawing.Size(109, 16);
            this.labelAvailableFields.TabIndex = 2;
            this.labelAvailableFields.Text = "Available fields";
            // 
            // buttonProperties
            // 
            this.buttonProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonProperties.BackColor = System.Drawing.Color.Transparent;
            this.buttonProperties.Enabled = false;
            this.buttonProperties.Location = new System.Drawing.Point(16, 288);
            this.buttonProperties.Name = "buttonProperties";
            this.buttonProperties.Size = new System.Drawing.Size(64, 23);
            this.buttonProperties.TabIndex = 4;
            this.buttonProperties.Text = "Properties";
            this.buttonProperties.UseVisualStyleBackColor = false;
            this.buttonProperties.Click += new System.EventHandler(this.buttonProperties_Click);
            // 
            // buttonNew
            // 
            this.buttonNew.BackColor = System.Drawing.Color.Transparent;
            this.buttonNew.Location = new System.Drawing.Point(8, 40);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(64, 23);
            this.buttonNew.TabIndex = 0;
            this.buttonNew.Text = "New";
            this.buttonNew.UseVisualStyleBackColor = false;
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // labelPath
            // 
            this.labelPath.Location = new System.Drawing.Point(5, 284);
            this.labelPath.Name = "labelPath";
            this.labelPath.Size = new System.Drawing.Size(114, 16);
            this.labelPath.TabIndex = 9;
            this.labelPath.Text = "Log path:";
            // 
            // buttonRename
            // 
            this.buttonRename.BackColor = System.Drawing.Color.Transparent;
            this.buttonRename.Enabled = false;
            this.buttonRename.Location = new System.Drawing.Point(8, 72);
            this.buttonRename.Name = "buttonRename";
            this.buttonRename.Size = new System.Drawing.Size(64, 23);
            this.buttonRename.TabIndex = 1;
            this.buttonRename.Text = "Rename...";
            this.buttonRename.UseVisualStyleBackColor = false;
            this.buttonRename.Click += new System.EventHandler(this.buttonRename_Click);
            // 
            // labelConfigurations
            // 
            this.labelConfigurations.Location = new System.Drawing.Point(88, 24);
            this.labelConfigurations.Name = "labelConfigurations";
            this.labelConfigurations.Size = new System.Drawing.Size(100, 16);
            this.labelConfigurations.TabIndex = 2;
            this.labelConfigurations.Text = "Configurations";
            // 
            // listBoxConfigurations
            // 
            this.listBoxConfigurations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listBoxConfigurations.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBoxConfigurations.Location = new System.Drawing.Point(88, 40);
            this.listBoxConfigurations.Name = "listBoxConfigurations";
            this.listBoxConfigurations.Size = new System.Drawing.Size(152, 238);
            this.listBoxConfigurations.Sorted = true;
            this.listBoxConfigurations.TabIndex = 3;
            this.listBoxConfigurations.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxConfigurations_DrawItem);
            this.listBoxConfigurations.SelectedIndexChanged += new System.EventHandler(this.listBoxConfigurations_SelectedIndexChanged);
            // 
            // LogSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(695, 399);
            this.Controls.Add(this.panelControls);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LogSettingsForm";
            this.Text = "Log settings";
            this.panelControls.ResumeLayout(false);
            this.panelControls.PerformLayout();
            this.groupBoxConfiguration.ResumeLayout(false);
            this.groupBoxConfiguration.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTime)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label labelLogFields;
        private System.Windows.Forms.Label labelAvailableFields;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private ExtendedPanel.ExtendedPanel panelControls;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.GroupBox groupBoxConfiguration;
        private System.Windows.Forms.ListBox listBoxLogFields;
        private System.Windows.Forms.ListBox listBoxAvailableFields;
        private System.Windows.Forms.Button buttonRemoveFromCycle;
        private System.Windows.Forms.Button buttonAdd2Cycle;
        private System.Windows.Forms.Label labelInfotext;
        private System.Windows.Forms.Button buttonProperties;
        private System.Windows.Forms.Button buttonNew;
        private System.Windows.Forms.Button buttonRename;
        private System.Windows.Forms.Label labelConfigurations;
        private System.Windows.Forms.ListBox listBoxConfigurations;
        private System.Windows.Forms.CheckBox checkBoxEnable;
        private C1.Win.C1Input.C1NumericEdit textBoxTime;
        private System.Windows.Forms.Label labelTime;
        private System.Windows.Forms.Label labelFilename;
        private System.Windows.Forms.Button buttonBrowsePath;
        private System.Windows.Forms.TextBox textBoxLogPath;
        private System.Windows.Forms.TextBox textBoxFilename;
        private System.Windows.Forms.Label labelPath;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialogBasePath;
    }
}
