using NETFlexGrid;

namespace MineSimulator.Forms {
    partial class OutputConveyorStatisticsForm {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputConveyorStatisticsForm));
            this.panelMain2 = new ExtendedPanel.ExtendedPanel();
            this.comboBoxLocationType = new System.Windows.Forms.ComboBox();
            this.labelLocationType = new System.Windows.Forms.Label();
            this.labelStatisticsCaption = new System.Windows.Forms.Label();
            this.labelInfo = new System.Windows.Forms.Label();
            this.netFlexGridPeriodicStatistics = new NETFlexGrid.NETFlexGrid();
            this.panelMain2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridPeriodicStatistics)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain2
            // 
            this.panelMain2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMain2.BorderColor = System.Drawing.Color.Gray;
            this.panelMain2.CaptionColorOne = System.Drawing.Color.White;
            this.panelMain2.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelMain2.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelMain2.CaptionTextColor = System.Drawing.Color.Black;
            this.panelMain2.Controls.Add(this.comboBoxLocationType);
            this.panelMain2.Controls.Add(this.labelLocationType);
            this.panelMain2.Controls.Add(this.labelStatisticsCaption);
            this.panelMain2.Controls.Add(this.labelInfo);
            this.panelMain2.Controls.Add(this.netFlexGridPeriodicStatistics);
            this.panelMain2.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelMain2.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelMain2.Location = new System.Drawing.Point(16, 16);
            this.panelMain2.Name = "panelMain2";
            this.panelMain2.ShowCaption = false;
            this.panelMain2.Size = new System.Drawing.Size(808, 440);
            this.panelMain2.TabIndex = 15;
            this.panelMain2.Resize += new System.EventHandler(this.panelMain_Resize);
            // 
            // comboBoxLocationType
            // 
            this.comboBoxLocationType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLocationType.FormattingEnabled = true;
            this.comboBoxLocationType.Location = new System.Drawing.Point(191, 11);
            this.comboBoxLocationType.Name = "comboBoxLocationType";
            this.comboBoxLocationType.Size = new System.Drawing.Size(202, 21);
            this.comboBoxLocationType.TabIndex = 22;
            this.comboBoxLocationType.SelectedIndexChanged += new System.EventHandler(this.comboBoxLocationType_SelectedIndexChanged);
            // 
            // labelLocationType
            // 
            this.labelLocationType.AutoSize = true;
            this.labelLocationType.Location = new System.Drawing.Point(13, 14);
            this.labelLocationType.Name = "labelLocationType";
            this.labelLocationType.Size = new System.Drawing.Size(172, 13);
            this.labelLocationType.TabIndex = 23;
            this.labelLocationType.Text = "Location type to show statistics for:";
            // 
            // labelStatisticsCaption
            // 
            this.labelStatisticsCaption.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStatisticsCaption.Location = new System.Drawing.Point(19, 38);
            this.labelStatisticsCaption.Name = "labelStatisticsCaption";
            this.labelStatisticsCaption.Size = new System.Drawing.Size(224, 16);
            this.labelStatisticsCaption.TabIndex = 15;
            this.labelStatisticsCaption.Text = "Periodic statistics";
            // 
            // labelInfo
            // 
            this.labelInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelInfo.Location = new System.Drawing.Point(237, 92);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(408, 25);
            this.labelInfo.TabIndex = 18;
            this.labelInfo.Text = "No periodic statistics exist for any location";
            // 
            // netFlexGridPeriodicStatistics
            // 
            this.netFlexGridPeriodicStatistics.AllowEditing = false;
            this.netFlexGridPeriodicStatistics.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridPeriodicStatistics.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridPeriodicStatistics.AutoAdjustSize = false;
            this.netFlexGridPeriodicStatistics.AutoClipboard = true;
            this.netFlexGridPeriodicStatistics.ColumnInfo = "1,1,0,0,0,85,Columns:0{Width:115;Name:\"Conveyor\";Caption:\"Conveyor\";}\t";
            this.netFlexGridPeriodicStatistics.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridPeriodicStatistics.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridPeriodicStatistics.Location = new System.Drawing.Point(16, 57);
            this.netFlexGridPeriodicStatistics.Name = "netFlexGridPeriodicStatistics";
            this.netFlexGridPeriodicStatistics.Rows.Count = 2;
            this.netFlexGridPeriodicStatistics.Rows.DefaultSize = 19;
            this.netFlexGridPeriodicStatistics.Rows.Fixed = 2;
            this.netFlexGridPeriodicStatistics.Size = new System.Drawing.Size(776, 167);
            this.netFlexGridPeriodicStatistics.StyleInfo = resources.GetString("netFlexGridPeriodicStatistics.StyleInfo");
            this.netFlexGridPeriodicStatistics.TabIndex = 0;
            this.netFlexGridPeriodicStatistics.AfterDragColumn += new C1.Win.C1FlexGrid.DragRowColEventHandler(this.netFlexGridPeriodicStatistics_AfterDragColumn);
            // 
            // OutputConveyorStatisticsForm
            // 
            this.Controls.Add(this.panelMain2);
            this.Name = "OutputConveyorStatisticsForm";
            this.Size = new System.Drawing.Size(840, 472);
            this.panelMain2.ResumeLayout(false);
            this.panelMain2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridPeriodicStatistics)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private ExtendedPanel.ExtendedPanel panelMain2;
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.Label labelLocationType;
        private System.Windows.Forms.ComboBox comboBoxLocationType;
        private System.Windows.Forms.Label labelStatisticsCaption;
        private NETFlexGrid.NETFlexGrid netFlexGridPeriodicStatistics;
    }
}
