namespace MineSimulator.Property_boxes {
    partial class DependentListPropertyPage {
        private System.ComponentModel.IContainer components = null;
        private NETFlexGrid.NETFlexGrid netFlexGridDependsOn;
        private System.Windows.Forms.Label labelInformation;
        private System.Windows.Forms.ImageList imageList1;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DependentListPropertyPage));
            this.netFlexGridDependsOn = new NETFlexGrid.NETFlexGrid();
            this.labelInformation = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridDependsOn)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.labelInformation);
            this.panelMain.Controls.Add(this.netFlexGridDependsOn);
            // 
            // netFlexGridDependsOn
            // 
            this.netFlexGridDependsOn.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridDependsOn.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridDependsOn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.netFlexGridDependsOn.AutoAdjustSize = false;
            this.netFlexGridDependsOn.AutoClipboard = true;
            this.netFlexGridDependsOn.ColumnInfo = resources.GetString("netFlexGridDependsOn.ColumnInfo");
            this.netFlexGridDependsOn.EnableContextMenu = true;
            this.netFlexGridDependsOn.ExtendLastCol = true;
            this.netFlexGridDependsOn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridDependsOn.Location = new System.Drawing.Point(20, 41);
            this.netFlexGridDependsOn.Name = "netFlexGridDependsOn";
            this.netFlexGridDependsOn.Rows.Count = 12;
            this.netFlexGridDependsOn.Rows.DefaultSize = 19;
            this.netFlexGridDependsOn.Size = new System.Drawing.Size(406, 208);
            this.netFlexGridDependsOn.StyleInfo = resources.GetString("netFlexGridDependsOn.StyleInfo");
            this.netFlexGridDependsOn.TabIndex = 2;
            this.netFlexGridDependsOn.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridDependsOn_BeforeEdit);
            this.netFlexGridDependsOn.SetupEditor += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridDependsOn_SetupEditor);
            this.netFlexGridDependsOn.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridDependsOn_CellChanged);
            // 
            // labelInformation
            // 
            this.labelInformation.Location = new System.Drawing.Point(17, 24);
            this.labelInformation.Name = "labelInformation";
            this.labelInformation.Size = new System.Drawing.Size(354, 14);
            this.labelInformation.TabIndex = 21;
            this.labelInformation.Text = "This section depends on objects in this list:";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "delete.ico");
            // 
            // DependentListPropertyPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "ObjectDependsOn";
            this.Load += new System.EventHandler(this.ObjectDependsOn_Load);
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridDependsOn)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
