namespace MineSimulator.Vehicle_Property_controls
{
    partial class VehicleActivityTimesPropertyControl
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
            this.panelMain = new System.Windows.Forms.Panel();
            this.c1InputPanelTimes = new C1.Win.C1InputPanel.C1InputPanel();
            this.inputGroupHeader1 = new C1.Win.C1InputPanel.InputGroupHeader();
            this.gridHost1 = new MineSimulator.Controls.GridHost();
            this.inputGroupHeader2 = new C1.Win.C1InputPanel.InputGroupHeader();
            this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1InputPanelTimes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.c1InputPanelTimes);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(496, 244);
            this.panelMain.TabIndex = 11;
            // 
            // c1InputPanelTimes
            // 
            this.c1InputPanelTimes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1InputPanelTimes.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.c1InputPanelTimes.Items.Add(this.inputGroupHeader1);
            this.c1InputPanelTimes.Items.Add(this.gridHost1);
            this.c1InputPanelTimes.Items.Add(this.inputGroupHeader2);
            this.c1InputPanelTimes.Location = new System.Drawing.Point(0, 0);
            this.c1InputPanelTimes.Name = "c1InputPanelTimes";
            this.c1InputPanelTimes.Size = new System.Drawing.Size(496, 244);
            this.c1InputPanelTimes.TabIndex = 3;
            this.c1InputPanelTimes.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Windows7;
            // 
            // inputGroupHeader1
            // 
            this.inputGroupHeader1.Name = "inputGroupHeader1";
            this.inputGroupHeader1.Text = "Group";
            // 
            // gridHost1
            // 
            this.gridHost1.BackColor = System.Drawing.Color.Yellow;
            this.gridHost1.ElementHeight = 100;
            this.gridHost1.ElementWidth = 240;
            this.gridHost1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.gridHost1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridHost1.Name = "gridHost1";
            // 
            // inputGroupHeader2
            // 
            this.inputGroupHeader2.Name = "inputGroupHeader2";
            this.inputGroupHeader2.Text = "Group2";
            // 
            // c1CommandHolder1
            // 
            this.c1CommandHolder1.Owner = this;
            // 
            // VehicleActivityTimesPropertyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMain);
            this.Name = "VehicleActivityTimesPropertyControl";
            this.Size = new System.Drawing.Size(496, 244);
            this.Resize += new System.EventHandler(this.VehicleGeneralPropertyControl_Resize);
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1InputPanelTimes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Panel panelMain;
        private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
        private C1.Win.C1InputPanel.C1InputPanel c1InputPanelTimes;
        private C1.Win.C1InputPanel.InputGroupHeader inputGroupHeader1;
        private MineSimulator.Controls.GridHost gridHost1;
        private C1.Win.C1InputPanel.InputGroupHeader inputGroupHeader2;
    }
}
