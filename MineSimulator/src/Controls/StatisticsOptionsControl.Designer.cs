namespace MineSimulator.Controls {
    partial class StatisticsOptionsControl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.groupBoxLocationWorkStatistics = new System.Windows.Forms.GroupBox();
            this.checkBoxLocationWorkStatistics = new System.Windows.Forms.CheckBox();
            this.groupBoxTimeDataDuringTravel = new System.Windows.Forms.GroupBox();
            this.checkBoxCollectTimeDataDuringTravel = new System.Windows.Forms.CheckBox();
            this.groupBoxLocationWorkStatistics.SuspendLayout();
            this.groupBoxTimeDataDuringTravel.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxLocationWorkStatistics
            // 
            this.groupBoxLocationWorkStatistics.Controls.Add(this.checkBoxLocationWorkStatistics);
            this.groupBoxLocationWorkStatistics.Location = new System.Drawing.Point(12, 13);
            this.groupBoxLocationWorkStatistics.Name = "groupBoxLocationWorkStatistics";
            this.groupBoxLocationWorkStatistics.Size = new System.Drawing.Size(373, 61);
            this.groupBoxLocationWorkStatistics.TabIndex = 0;
            this.groupBoxLocationWorkStatistics.TabStop = false;
            this.groupBoxLocationWorkStatistics.Text = "Location work statistics";
            // 
            // checkBoxLocationWorkStatistics
            // 
            this.checkBoxLocationWorkStatistics.AutoSize = true;
            this.checkBoxLocationWorkStatistics.Location = new System.Drawing.Point(16, 28);
            this.checkBoxLocationWorkStatistics.Name = "checkBoxLocationWorkStatistics";
            this.checkBoxLocationWorkStatistics.Size = new System.Drawing.Size(187, 17);
            this.checkBoxLocationWorkStatistics.TabIndex = 0;
            this.checkBoxLocationWorkStatistics.Text = "Collect work statistics for locations";
            this.checkBoxLocationWorkStatistics.UseVisualStyleBackColor = true;
            this.checkBoxLocationWorkStatistics.CheckedChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // groupBoxTimeDataDuringTravel
            // 
            this.groupBoxTimeDataDuringTravel.Controls.Add(this.checkBoxCollectTimeDataDuringTravel);
            this.groupBoxTimeDataDuringTravel.Location = new System.Drawing.Point(15, 80);
            this.groupBoxTimeDataDuringTravel.Name = "groupBoxTimeDataDuringTravel";
            this.groupBoxTimeDataDuringTravel.Size = new System.Drawing.Size(373, 61);
            this.groupBoxTimeDataDuringTravel.TabIndex = 1;
            this.groupBoxTimeDataDuringTravel.TabStop = false;
            this.groupBoxTimeDataDuringTravel.Text = "Time data statistics";
            // 
            // checkBoxCollectTimeDataDuringTravel
            // 
            this.checkBoxCollectTimeDataDuringTravel.AutoSize = true;
            this.checkBoxCollectTimeDataDuringTravel.Location = new System.Drawing.Point(16, 28);
            this.checkBoxCollectTimeDataDuringTravel.Name = "checkBoxCollectTimeDataDuringTravel";
            this.checkBoxCollectTimeDataDuringTravel.Size = new System.Drawing.Size(165, 17);
            this.checkBoxCollectTimeDataDuringTravel.TabIndex = 0;
            this.checkBoxCollectTimeDataDuringTravel.Text = "Collect time data during travel";
            this.checkBoxCollectTimeDataDuringTravel.UseVisualStyleBackColor = true;
            this.checkBoxCollectTimeDataDuringTravel.CheckedChanged += new System.EventHandler(this.OnControlValueChanged);
            // 
            // StatisticsOptionsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxTimeDataDuringTravel);
            this.Controls.Add(this.groupBoxLocationWorkStatistics);
            this.Name = "StatisticsOptionsControl";
            this.Size = new System.Drawing.Size(402, 221);
            this.Load += new System.EventHandler(this.StatisticsOptionsControl_Load);
            this.groupBoxLocationWorkStatistics.ResumeLayout(false);
            this.groupBoxLocationWorkStatistics.PerformLayout();
            this.groupBoxTimeDataDuringTravel.ResumeLayout(false);
            this.groupBoxTimeDataDuringTravel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxLocationWorkStatistics;
        private System.Windows.Forms.CheckBox checkBoxLocationWorkStatistics;
        private System.Windows.Forms.GroupBox groupBoxTimeDataDuringTravel;
        private System.Windows.Forms.CheckBox checkBoxCollectTimeDataDuringTravel;
    }
}
