namespace MineSimulator.Controls
{
    partial class ReceiveConfigurationListControl
    {
        private System.ComponentModel.IContainer components;
        private NETFlexGrid.NETFlexGrid netFlexGridConfigurations;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReceiveConfigurationListControl));
            this.netFlexGridConfigurations = new NETFlexGrid.NETFlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridConfigurations)).BeginInit();
            this.SuspendLayout();
            // 
            // netFlexGridConfigurations
            // 
            this.netFlexGridConfigurations.AllowAddNew = true;
            this.netFlexGridConfigurations.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridConfigurations.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridConfigurations.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridConfigurations.AutoAdjustSize = false;
            this.netFlexGridConfigurations.AutoClipboard = true;
            this.netFlexGridConfigurations.ColumnInfo = resources.GetString("netFlexGridConfigurations.ColumnInfo");
            this.netFlexGridConfigurations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.netFlexGridConfigurations.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.netFlexGridConfigurations.EnableContextMenu = true;
            this.netFlexGridConfigurations.ExtendLastCol = true;
            this.netFlexGridConfigurations.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridConfigurations.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.netFlexGridConfigurations.Location = new System.Drawing.Point(0, 0);
            this.netFlexGridConfigurations.Name = "netFlexGridConfigurations";
            this.netFlexGridConfigurations.Rows.Count = 1;
            this.netFlexGridConfigurations.Rows.DefaultSize = 19;
            this.netFlexGridConfigurations.Size = new System.Drawing.Size(613, 136);
            this.netFlexGridConfigurations.StyleInfo = resources.GetString("netFlexGridConfigurations.StyleInfo");
            this.netFlexGridConfigurations.TabIndex = 3;
            this.netFlexGridConfigurations.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridConfigurations_BeforeEdit);
            this.netFlexGridConfigurations.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridConfigurations_AfterEdit);
            this.netFlexGridConfigurations.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridConfigurations_CellChanged);
            this.netFlexGridConfigurations.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.netFlexGridConfigurations_OwnerDrawCell);
            this.netFlexGridConfigurations.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridConfigurations_AfterAddRow);
            this.netFlexGridConfigurations.MouseUp += new System.Windows.Forms.MouseEventHandler(this.netFlexGridConfigurations_MouseUp);
            // 
            // ReceiveConfigurationListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.netFlexGridConfigurations);
            this.Name = "ReceiveConfigurationControl";
            this.Size = new System.Drawing.Size(613, 136);
            this.Load += new System.EventHandler(this.ReceiveConfigurationControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridConfigurations)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
