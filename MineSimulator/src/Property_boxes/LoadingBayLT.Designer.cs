namespace MineSimulator.Property_boxes
{
	partial class LoadingBayLT
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Label label1;
		private MineSimulator.ActivityProperties.ActivityControl activityLoadAndTransport;
		private System.Windows.Forms.Panel panelLT;
		private System.Windows.Forms.CheckBox checkBoxDoNotLoadFromThis;

		/// <summary>
		/// Disposes resources used by the control.
		/// </summary>
		/// <param name="disposing">true if managed resources should be
		/// disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadingBayLT));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.panelLT = new System.Windows.Forms.Panel();
			this.checkBoxDoNotLoadFromThis = new System.Windows.Forms.CheckBox();
			this.activityLoadAndTransport = new MineSimulator.ActivityProperties.ActivityControl();
			this.panelMain.SuspendLayout();
			this.panelLT.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.panelLT);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "delete.ico");
			this.imageList1.Images.SetKeyName(1, "Properties.ico");
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(13, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(200, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "Loading and transport parameters";
			// 
			// panelLT
			// 
			this.panelLT.AutoScroll = true;
			this.panelLT.Controls.Add(this.checkBoxDoNotLoadFromThis);
			this.panelLT.Controls.Add(this.label1);
			this.panelLT.Controls.Add(this.activityLoadAndTransport);
			this.panelLT.Location = new System.Drawing.Point(3, 3);
			this.panelLT.Name = "panelLT";
			this.panelLT.Size = new System.Drawing.Size(436, 276);
			this.panelLT.TabIndex = 3;
			// 
			// checkBoxDoNotLoadFromThis
			// 
			this.checkBoxDoNotLoadFromThis.AutoSize = true;
			this.checkBoxDoNotLoadFromThis.Location = new System.Drawing.Point(285, 3);
			this.checkBoxDoNotLoadFromThis.Name = "checkBoxDoNotLoadFromThis";
			this.checkBoxDoNotLoadFromThis.Size = new System.Drawing.Size(123, 17);
			this.checkBoxDoNotLoadFromThis.TabIndex = 3;
			this.checkBoxDoNotLoadFromThis.Text = "Do not load from this";
			this.checkBoxDoNotLoadFromThis.UseVisualStyleBackColor = true;
			this.checkBoxDoNotLoadFromThis.CheckedChanged += new System.EventHandler(this.checkBoxDoNotLoadFromThis_CheckedChanged);
			// 
			// activityLoadAndTransport
			// 
			this.activityLoadAndTransport.ActivityTypeToShow = SyvoLia.Baseclasses.ActivityTypeEnum.LoadAndTransportActivity;
			this.activityLoadAndTransport.BackColor = System.Drawing.Color.Transparent;
			this.activityLoadAndTransport.Dirty = false;
			this.activityLoadAndTransport.GlobalEdit = false;
			this.activityLoadAndTransport.Location = new System.Drawing.Point(6, 19);
			this.activityLoadAndTransport.MaximumHeight = -1;
			this.activityLoadAndTransport.MinimumSize = new System.Drawing.Size(288, 0);
			this.activityLoadAndTransport.Name = "activityLoadAndTransport";
			this.activityLoadAndTransport.PanelColor = System.Drawing.SystemColors.Control;
			this.activityLoadAndTransport.RoundCornersForPanels = true;
			this.activityLoadAndTransport.RoundedCorners = true;
			this.activityLoadAndTransport.ShowMode = MineSimulator.ActivityProperties.ActivityControl.ShowModeEnum.Normal;
			this.activityLoadAndTransport.ShowNothing = false;
			this.activityLoadAndTransport.ShowRoundInterval = false;
			this.activityLoadAndTransport.Size = new System.Drawing.Size(402, 345);
			this.activityLoadAndTransport.TabIndex = 0;
			// 
			// LoadingBayLT
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "LoadingBayLT";
			this.panelMain.ResumeLayout(false);
			this.panelLT.ResumeLayout(false);
			this.panelLT.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
