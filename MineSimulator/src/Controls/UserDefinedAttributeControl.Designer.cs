namespace MineSimulator.Controls {
    partial class UserDefinedAttributeControl {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserDefinedAttributeControl));
            this.labelAttributeName = new System.Windows.Forms.Label();
            this.labelAttributeNameCaption = new System.Windows.Forms.Label();
            this.netFlexGridColours = new NETFlexGrid.NETFlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridColours)).BeginInit();
            this.SuspendLayout();
            // 
            // labelAttributeName
            // 
            this.labelAttributeName.Location = new System.Drawing.Point(118, 16);
            this.labelAttributeName.Name = "labelAttributeName";
            this.labelAttributeName.Size = new System.Drawing.Size(104, 16);
            this.labelAttributeName.TabIndex = 10;
            this.labelAttributeName.Text = "Attribute name";
            // 
            // labelAttributeNameCaption
            // 
            this.labelAttributeNameCaption.Location = new System.Drawing.Point(12, 16);
            this.labelAttributeNameCaption.Name = "labelAttributeNameCaption";
            this.labelAttributeNameCaption.Size = new System.Drawing.Size(100, 16);
            this.labelAttributeNameCaption.TabIndex = 7;
            this.labelAttributeNameCaption.Text = "Attribute name:";
            // 
            // netFlexGridColours
            // 
            this.netFlexGridColours.AllowAddNew = true;
            this.netFlexGridColours.AllowDelete = true;
            this.netFlexGridColours.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridColours.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridColours.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.Columns;
            this.netFlexGridColours.AutoAdjustSize = false;
            this.netFlexGridColours.AutoClipboard = true;
            this.netFlexGridColours.ColumnInfo = "1,0,0,0,0,100,Columns:0{Width:100;Name:\"Colour\";Caption:\"Colour/value\";Style:\"C" +
                "omboList:\"\"|...\"\";DataType:System.String;TextAlign:LeftCenter;\";}\t";
            this.netFlexGridColours.ExtendLastCol = true;
            this.netFlexGridColours.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridColours.Location = new System.Drawing.Point(15, 48);
            this.netFlexGridColours.Name = "netFlexGridColours";
            this.netFlexGridColours.Rows.Count = 1;
            this.netFlexGridColours.Rows.DefaultSize = 19;
            this.netFlexGridColours.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
            this.netFlexGridColours.Size = new System.Drawing.Size(149, 156);
            this.netFlexGridColours.StyleInfo = resources.GetString("netFlexGridColours.StyleInfo");
            this.netFlexGridColours.TabIndex = 11;
            this.netFlexGridColours.CellButtonClick += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridColours_CellButtonClick);
            this.netFlexGridColours.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridColours_AfterAddRow);
            this.netFlexGridColours.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridColours_CellChanged);
            // 
            // UserDefinedAttributeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.netFlexGridColours);
            this.Controls.Add(this.labelAttributeName);
            this.Controls.Add(this.labelAttributeNameCaption);
            this.Name = "UserDefinedAttributeControl";
            this.Size = new System.Drawing.Size(393, 207);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridColours)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        protected System.Windows.Forms.Label labelAttributeName;
        private System.Windows.Forms.Label labelAttributeNameCaption;
        private NETFlexGrid.NETFlexGrid netFlexGridColours;
    }
}
