namespace MineSimulator.Export
{
    partial class ImportSimulationsAndGlobalsStep2Control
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
            this.labelModelsValue = new System.Windows.Forms.Label();
            this.labelModels = new System.Windows.Forms.Label();
            this.panelModelInfo = new System.Windows.Forms.Panel();
            this.c1InputPanel1 = new C1.Win.C1InputPanel.C1InputPanel();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            this.panelModelInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1InputPanel1)).BeginInit();
            this.SuspendLayout();
            // 
            // c1CommandHolder1
            // 
            this.c1CommandHolder1.Owner = this;
            // 
            // labelModelsValue
            // 
            this.labelModelsValue.AutoSize = true;
            this.labelModelsValue.Location = new System.Drawing.Point(80, 10);
            this.labelModelsValue.Name = "labelModelsValue";
            this.labelModelsValue.Size = new System.Drawing.Size(10, 13);
            this.labelModelsValue.TabIndex = 3;
            this.labelModelsValue.Text = "-";
            // 
            // labelModels
            // 
            this.labelModels.AutoSize = true;
            this.labelModels.Location = new System.Drawing.Point(3, 10);
            this.labelModels.Name = "labelModels";
            this.labelModels.Size = new System.Drawing.Size(71, 13);
            this.labelModels.TabIndex = 4;
            this.labelModels.Text = "Models in file:";
            // 
            // panelModelInfo
            // 
            this.panelModelInfo.Controls.Add(this.labelModels);
            this.panelModelInfo.Controls.Add(this.labelModelsValue);
            this.panelModelInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelModelInfo.Location = new System.Drawing.Point(0, 0);
            this.panelModelInfo.Name = "panelModelInfo";
            this.panelModelInfo.Size = new System.Drawing.Size(495, 35);
            this.panelModelInfo.TabIndex = 7;
            // 
            // c1InputPanel1
            // 
            this.c1InputPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1InputPanel1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.c1InputPanel1.Location = new System.Drawing.Point(0, 35);
            this.c1InputPanel1.Name = "c1InputPanel1";
            this.c1InputPanel1.Size = new System.Drawing.Size(495, 255);
            this.c1InputPanel1.TabIndex = 8;
            // 
            // ImportSimulationsAndGlobalsStep2Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.c1InputPanel1);
            this.Controls.Add(this.panelModelInfo);
            this.Name = "ImportSimulationsAndGlobalsStep2Control";
            this.Size = new System.Drawing.Size(495, 290);
            this.Load += new System.EventHandler(this.ExportResultsStep1Control_Load);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            this.panelModelInfo.ResumeLayout(false);
            this.panelModelInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1InputPanel1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
        private System.Windows.Forms.Panel panelModelInfo;
        private System.Windows.Forms.Label labelModels;
        private System.Windows.Forms.Label labelModelsValue;
        private C1.Win.C1InputPanel.C1InputPanel c1InputPanel1;
    }
}
