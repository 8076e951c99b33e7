namespace MineSimulator.ActivityProperties
{
    partial class LoadingTransportAlternativeControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBoxMethod = new System.Windows.Forms.ComboBox();
            this.comboBoxDestination = new System.Windows.Forms.ComboBox();
            this.labelAlt1OreLoading = new System.Windows.Forms.Label();
            this.panelDestinationArea = new System.Windows.Forms.Panel();
            this.textBoxMineAreas = new System.Windows.Forms.TextBox();
            this.comboBoxDestinationAreaSetting = new System.Windows.Forms.ComboBox();
            this.panelMethodAndDest = new System.Windows.Forms.Panel();
            this.panelMoreOptions = new System.Windows.Forms.Panel();
            this.buttonMoreOptions = new System.Windows.Forms.Button();
            this.panelMethodDestAndOptions = new System.Windows.Forms.Panel();
            this.panelRemove = new System.Windows.Forms.Panel();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.panelDestinationArea.SuspendLayout();
            this.panelMethodAndDest.SuspendLayout();
            this.panelMoreOptions.SuspendLayout();
            this.panelMethodDestAndOptions.SuspendLayout();
            this.panelRemove.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxMethod
            // 
            this.comboBoxMethod.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.comboBoxMethod.DropDownHeight = 130;
            this.comboBoxMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMethod.IntegralHeight = false;
            this.comboBoxMethod.ItemHeight = 16;
            this.comboBoxMethod.Location = new System.Drawing.Point(38, 3);
            this.comboBoxMethod.Name = "comboBoxMethod";
            this.comboBoxMethod.Size = new System.Drawing.Size(108, 22);
            this.comboBoxMethod.TabIndex = 4;
            this.comboBoxMethod.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBoxMethod_DrawItem);
            this.comboBoxMethod.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.comboBoxMethod_MeasureItem);
            this.comboBoxMethod.SelectedIndexChanged += new System.EventHandler(this.comboBoxMethod_SelectedIndexChanged);
            // 
            // comboBoxDestination
            // 
            this.comboBoxDestination.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxDestination.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDestination.Location = new System.Drawing.Point(152, 3);
            this.comboBoxDestination.Name = "comboBoxDestination";
            this.comboBoxDestination.Size = new System.Drawing.Size(443, 21);
            this.comboBoxDestination.TabIndex = 5;
            this.comboBoxDestination.SelectedIndexChanged += new System.EventHandler(this.comboBoxDestination_SelectedIndexChanged);
            // 
            // labelAlt1OreLoading
            // 
            this.labelAlt1OreLoading.Enabled = false;
            this.labelAlt1OreLoading.Location = new System.Drawing.Point(0, 6);
            this.labelAlt1OreLoading.Name = "labelAlt1OreLoading";
            this.labelAlt1OreLoading.Size = new System.Drawing.Size(32, 16);
            this.labelAlt1OreLoading.TabIndex = 6;
            this.labelAlt1OreLoading.Text = "Alt 1:";
            // 
            // panelDestinationArea
            // 
            this.panelDestinationArea.Controls.Add(this.textBoxMineAreas);
            this.panelDestinationArea.Controls.Add(this.comboBoxDestinationAreaSetting);
            this.panelDestinationArea.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelDestinationArea.Location = new System.Drawing.Point(0, 30);
            this.panelDestinationArea.Name = "panelDestinationArea";
            this.panelDestinationArea.Size = new System.Drawing.Size(637, 34);
            this.panelDestinationArea.TabIndex = 7;
            // 
            // textBoxMineAreas
            // 
            this.textBoxMineAreas.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxMineAreas.Location = new System.Drawing.Point(541, 7);
            this.textBoxMineAreas.Name = "textBoxMineAreas";
            this.textBoxMineAreas.Size = new System.Drawing.Size(93, 20);
            this.textBoxMineAreas.TabIndex = 12;
            this.textBoxMineAreas.TextChanged += new System.EventHandler(this.textBoxMineAreas_TextChanged);
            // 
            // comboBoxDestinationAreaSetting
            // 
            this.comboBoxDestinationAreaSetting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxDestinationAreaSetting.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDestinationAreaSetting.FormattingEnabled = true;
            this.comboBoxDestinationAreaSetting.Location = new System.Drawing.Point(3, 7);
            this.comboBoxDestinationAreaSetting.Name = "comboBoxDestinationAreaSetting";
            this.comboBoxDestinationAreaSetting.Size = new System.Drawing.Size(532, 21);
            this.comboBoxDestinationAreaSetting.TabIndex = 11;
            this.comboBoxDestinationAreaSetting.SelectedIndexChanged += new System.EventHandler(this.comboBoxDestinationAreaSetting_SelectedIndexChanged);
            // 
            // panelMethodAndDest
            // 
            this.panelMethodAndDest.Controls.Add(this.comboBoxDestination);
            this.panelMethodAndDest.Controls.Add(this.labelAlt1OreLoading);
            this.panelMethodAndDest.Controls.Add(this.comboBoxMethod);
            this.panelMethodAndDest.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMethodAndDest.Location = new System.Drawing.Point(0, 0);
            this.panelMethodAndDest.Name = "panelMethodAndDest";
            this.panelMethodAndDest.Size = new System.Drawing.Size(598, 30);
            this.panelMethodAndDest.TabIndex = 8;
            // 
            // panelMoreOptions
            // 
            this.panelMoreOptions.Controls.Add(this.buttonMoreOptions);
            this.panelMoreOptions.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelMoreOptions.Location = new System.Drawing.Point(598, 0);
            this.panelMoreOptions.Name = "panelMoreOptions";
            this.panelMoreOptions.Size = new System.Drawing.Size(17, 30);
            this.panelMoreOptions.TabIndex = 7;
            // 
            // buttonMoreOptions
            // 
            this.buttonMoreOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonMoreOptions.Location = new System.Drawing.Point(0, 0);
            this.buttonMoreOptions.Name = "buttonMoreOptions";
            this.buttonMoreOptions.Size = new System.Drawing.Size(17, 30);
            this.buttonMoreOptions.TabIndex = 0;
            this.buttonMoreOptions.Text = ">";
            this.buttonMoreOptions.UseVisualStyleBackColor = true;
            this.buttonMoreOptions.Click += new System.EventHandler(this.buttonMoreOptions_Click);
            // 
            // panelMethodDestAndOptions
            // 
            this.panelMethodDestAndOptions.Controls.Add(this.panelMethodAndDest);
            this.panelMethodDestAndOptions.Controls.Add(this.panelMoreOptions);
            this.panelMethodDestAndOptions.Controls.Add(this.panelRemove);
            this.panelMethodDestAndOptions.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelMethodDestAndOptions.Location = new System.Drawing.Point(0, 0);
            this.panelMethodDestAndOptions.Name = "panelMethodDestAndOptions";
            this.panelMethodDestAndOptions.Size = new System.Drawing.Size(637, 30);
            this.panelMethodDestAndOptions.TabIndex = 9;
            // 
            // panelRemove
            // 
            this.panelRemove.Controls.Add(this.buttonRemove);
            this.panelRemove.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRemove.Location = new System.Drawing.Point(615, 0);
            this.panelRemove.Name = "panelRemove";
            this.panelRemove.Size = new System.Drawing.Size(22, 30);
            this.panelRemove.TabIndex = 9;
            this.panelRemove.Visible = false;
            // 
            // buttonRemove
            // 
            this.buttonRemove.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonRemove.Image = MineSim.deleteico;
            this.buttonRemove.Location = new System.Drawing.Point(0, 0);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(22, 30);
            this.buttonRemove.TabIndex = 0;
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // LoadingTransportAlternativeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelDestinationArea);
            this.Controls.Add(this.panelMethodDestAndOptions);
            this.Name = "LoadingTransportAlternativeControl";
            this.Size = new System.Drawing.Size(637, 64);
            this.Load += new System.EventHandler(this.LoadingTransportAlternativeControl_Load);
            this.panelDestinationArea.ResumeLayout(false);
            this.panelDestinationArea.PerformLayout();
            this.panelMethodAndDest.ResumeLayout(false);
            this.panelMoreOptions.ResumeLayout(false);
            this.panelMethodDestAndOptions.ResumeLayout(false);
            this.panelRemove.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox comboBoxMethod;
        private System.Windows.Forms.ComboBox comboBoxDestination;
        private System.Windows.Forms.Label labelAlt1OreLoading;
        private System.Windows.Forms.Panel panelDestinationArea;
        private System.Windows.Forms.TextBox textBoxMineAreas;
        private System.Windows.Forms.ComboBox comboBoxDestinationAreaSetting;
        private System.Windows.Forms.Panel panelMethodAndDest;
        private System.Windows.Forms.Panel panelMoreOptions;
        private System.Windows.Forms.Button buttonMoreOptions;
        private System.Windows.Forms.Panel panelMethodDestAndOptions;
        private System.Windows.Forms.Panel panelRemove;
        private System.Windows.Forms.Button buttonRemove;
    }
}
