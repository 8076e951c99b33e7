namespace MineSimulator.Controls
{
    partial class ShotcreteAmount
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShotcreteAmount));
            this.pictureBoxHelp = new System.Windows.Forms.PictureBox();
            this.buttonNew = new System.Windows.Forms.Button();
            this.netFlexGridCement = new NETFlexGrid.NETFlexGrid();
            this.labelCementAmount = new System.Windows.Forms.Label();
            this.toolTip1 = new C1.Win.C1SuperTooltip.C1SuperTooltip(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridCement)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxHelp
            // 
            this.pictureBoxHelp.Image = global::MineSimulator.MineSim.Help;
            this.pictureBoxHelp.InitialImage = global::MineSimulator.MineSim.Help;
            this.pictureBoxHelp.Location = new System.Drawing.Point(252, 6);
            this.pictureBoxHelp.Name = "pictureBoxHelp";
            this.pictureBoxHelp.Size = new System.Drawing.Size(19, 22);
            this.pictureBoxHelp.TabIndex = 33;
            this.pictureBoxHelp.TabStop = false;
            this.pictureBoxHelp.Click += new System.EventHandler(this.pictureBoxHelp_Click);
            // 
            // buttonNew
            // 
            this.buttonNew.Location = new System.Drawing.Point(188, 7);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(64, 20);
            this.buttonNew.TabIndex = 0;
            this.buttonNew.Text = "New";
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // netFlexGridCement
            // 
            this.netFlexGridCement.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridCement.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridCement.AutoAdjustSize = false;
            this.netFlexGridCement.AutoClipboard = true;
            this.netFlexGridCement.ColumnInfo = resources.GetString("netFlexGridCement.ColumnInfo");
            this.netFlexGridCement.EnableContextMenu = true;
            this.netFlexGridCement.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.netFlexGridCement.Location = new System.Drawing.Point(12, 27);
            this.netFlexGridCement.Name = "netFlexGridCement";
            this.netFlexGridCement.Rows.Count = 1;
            this.netFlexGridCement.Rows.DefaultSize = 19;
            this.netFlexGridCement.Size = new System.Drawing.Size(287, 64);
            this.netFlexGridCement.StyleInfo = resources.GetString("netFlexGridCement.StyleInfo");
            this.netFlexGridCement.TabIndex = 1;
            this.netFlexGridCement.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridCement_CellChanged);
            // 
            // labelCementAmount
            // 
            this.labelCementAmount.Location = new System.Drawing.Point(8, 11);
            this.labelCementAmount.Name = "labelCementAmount";
            this.labelCementAmount.Size = new System.Drawing.Size(188, 16);
            this.labelCementAmount.TabIndex = 3;
            this.labelCementAmount.Text = "Shotcrete amount (m3/length m)";
            // 
            // toolTip1
            // 
            this.toolTip1.Font = new System.Drawing.Font("Tahoma", 8F);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "delete.ico");
            // 
            // ShotcreteAmount
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBoxHelp);
            this.Controls.Add(this.buttonNew);
            this.Controls.Add(this.labelCementAmount);
            this.Controls.Add(this.netFlexGridCement);
            this.Name = "ShotcreteAmount";
            this.Size = new System.Drawing.Size(320, 101);
            this.Load += new System.EventHandler(this.ShotcreteAmount_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridCement)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBoxHelp;
        private System.Windows.Forms.Button buttonNew;
        private NETFlexGrid.NETFlexGrid netFlexGridCement;
        private System.Windows.Forms.Label labelCementAmount;
        private C1.Win.C1SuperTooltip.C1SuperTooltip toolTip1;
        private System.Windows.Forms.ImageList imageList1;
    }
}
