namespace MineSimulator.Property_boxes
{
	partial class ConveyorGeneral
	{
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ConveyorGeneral ) );
            this.imageList1 = new System.Windows.Forms.ImageList( this.components );
            this.textBoxMineArea = new C1.Win.C1Input.C1NumericEdit();
            this.labelMineArea = new System.Windows.Forms.Label();
            this.textBoxMaxWaitTime = new C1.Win.C1Input.C1NumericEdit();
            this.labelMaxWaitTime = new System.Windows.Forms.Label();
            this.textBoxDumpSpots = new System.Windows.Forms.TextBox();
            this.labelDumpSpots = new System.Windows.Forms.Label();
            this.panelMain.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.textBoxMineArea ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.textBoxMaxWaitTime ) ).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add( this.textBoxDumpSpots );
            this.panelMain.Controls.Add( this.labelDumpSpots );
            this.panelMain.Controls.Add( this.textBoxMaxWaitTime );
            this.panelMain.Controls.Add( this.textBoxMineArea );
            this.panelMain.Controls.Add( this.labelMineArea );
            this.panelMain.Controls.Add( this.labelMaxWaitTime );
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "imageList1.ImageStream" ) ) );
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName( 0, "delete.ico" );
            this.imageList1.Images.SetKeyName( 1, "Properties.ico" );
            // 
            // textBoxMineArea
            // 
            this.textBoxMineArea.DataType = typeof( int );
            this.textBoxMineArea.Location = new System.Drawing.Point( 238, 19 );
            this.textBoxMineArea.Name = "textBoxMineArea";
            this.textBoxMineArea.Size = new System.Drawing.Size( 56, 20 );
            this.textBoxMineArea.TabIndex = 3;
            this.textBoxMineArea.Tag = null;
            this.textBoxMineArea.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxMineArea.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxMineArea.ValueChanged += new System.EventHandler( this.ControlValueChanged );
            // 
            // labelMineArea
            // 
            this.labelMineArea.Location = new System.Drawing.Point( 12, 23 );
            this.labelMineArea.Name = "labelMineArea";
            this.labelMineArea.Size = new System.Drawing.Size( 96, 16 );
            this.labelMineArea.TabIndex = 2;
            this.labelMineArea.Text = "Mine area:";
            // 
            // textBoxMaxWaitTime
            // 
            this.textBoxMaxWaitTime.DataType = typeof( int );
            this.textBoxMaxWaitTime.Location = new System.Drawing.Point( 238, 47 );
            this.textBoxMaxWaitTime.Name = "textBoxMaxWaitTime";
            this.textBoxMaxWaitTime.Size = new System.Drawing.Size( 56, 20 );
            this.textBoxMaxWaitTime.TabIndex = 6;
            this.textBoxMaxWaitTime.Tag = null;
            this.textBoxMaxWaitTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxMaxWaitTime.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxMaxWaitTime.TextChanged += new System.EventHandler( this.ControlValueChanged );
            // 
            // labelMaxWaitTime
            // 
            this.labelMaxWaitTime.Location = new System.Drawing.Point( 12, 50 );
            this.labelMaxWaitTime.Name = "labelMaxWaitTime";
            this.labelMaxWaitTime.Size = new System.Drawing.Size( 232, 17 );
            this.labelMaxWaitTime.TabIndex = 5;
            this.labelMaxWaitTime.Text = "Max wait time for vehicle dumping here (min):";
            // 
            // textBoxDumpSpots
            // 
            this.textBoxDumpSpots.Location = new System.Drawing.Point( 211, 75 );
            this.textBoxDumpSpots.Name = "textBoxDumpSpots";
            this.textBoxDumpSpots.Size = new System.Drawing.Size( 83, 20 );
            this.textBoxDumpSpots.TabIndex = 29;
            this.textBoxDumpSpots.TextChanged += new System.EventHandler( this.ControlValueChanged );
            this.textBoxDumpSpots.Leave += new System.EventHandler( this.textBoxDumpSpots_Leave );
            // 
            // labelDumpSpots
            // 
            this.labelDumpSpots.Location = new System.Drawing.Point( 12, 78 );
            this.labelDumpSpots.Name = "labelDumpSpots";
            this.labelDumpSpots.Size = new System.Drawing.Size( 152, 16 );
            this.labelDumpSpots.TabIndex = 30;
            this.labelDumpSpots.Text = "Dump spots:";
            // 
            // ConveyorGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ConveyorGeneral";
            this.panelMain.ResumeLayout( false );
            this.panelMain.PerformLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.textBoxMineArea ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.textBoxMaxWaitTime ) ).EndInit();
            this.ResumeLayout( false );
        }
        #endregion

        private System.Windows.Forms.ImageList imageList1;
        private C1.Win.C1Input.C1NumericEdit textBoxMineArea;
        private System.Windows.Forms.Label labelMineArea;
        private C1.Win.C1Input.C1NumericEdit textBoxMaxWaitTime;
        private System.Windows.Forms.Label labelMaxWaitTime;
        private System.Windows.Forms.TextBox textBoxDumpSpots;
        private System.Windows.Forms.Label labelDumpSpots;
    }
}
