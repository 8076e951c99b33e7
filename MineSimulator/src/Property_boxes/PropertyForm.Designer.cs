namespace MineSimulator.Property_boxes
{
    partial class PropertyForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyForm));
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panelActivityCycle = new System.Windows.Forms.Panel();
            this.labelColor = new System.Windows.Forms.Label();
            this.listBoxActivities = new MineSimulator.Controls.ListViewEx();
            this.Activity = new System.Windows.Forms.ColumnHeader();
            this.imageListModes = new System.Windows.Forms.ImageList(this.components);
            this.labelActivityCycleCaption = new System.Windows.Forms.Label();
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.contextMenuActivityList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyValuesFromToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
            this.panelTop = new System.Windows.Forms.Panel();
            this.buttonCopy = new System.Windows.Forms.Button();
            this.labelName = new System.Windows.Forms.Label();
            this.buttonPaste = new System.Windows.Forms.Button();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelActivityControls = new System.Windows.Forms.Panel();
            this.activityControlLoadingTransport = new MineSimulator.ActivityProperties.ActivityControl();
            this.shotcreteAmount1 = new MineSimulator.Controls.ShotcreteAmount();
            this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.panelBottom.SuspendLayout();
            this.panelActivityCycle.SuspendLayout();
            this.tabControlMain.SuspendLayout();
            this.contextMenuActivityList.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.panelActivityControls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            this.panelLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Controls.Add(this.buttonOK);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 286);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(968, 29);
            this.panelBottom.TabIndex = 1;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(890, 3);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(809, 3);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // panelActivityCycle
            // 
            this.panelActivityCycle.Controls.Add(this.labelColor);
            this.panelActivityCycle.Controls.Add(this.listBoxActivities);
            this.panelActivityCycle.Controls.Add(this.labelActivityCycleCaption);
            this.panelActivityCycle.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelActivityCycle.Location = new System.Drawing.Point(417, 0);
            this.panelActivityCycle.Name = "panelActivityCycle";
            this.panelActivityCycle.Size = new System.Drawing.Size(199, 286);
            this.panelActivityCycle.TabIndex = 3;
            this.panelActivityCycle.Visible = false;
            // 
            // labelColor
            // 
            this.labelColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.labelColor.BackColor = System.Drawing.Color.LightGreen;
            this.labelColor.Location = new System.Drawing.Point(6, 259);
            this.labelColor.Name = "labelColor";
            this.labelColor.Size = new System.Drawing.Size(190, 23);
            this.labelColor.TabIndex = 9;
            this.labelColor.Text = "= local amount per turn";
            this.labelColor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // listBoxActivities
            // 
            this.listBoxActivities.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.listBoxActivities.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Activity});
            this.listBoxActivities.FullRowSelect = true;
            this.listBoxActivities.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.helpProvider1.SetHelpString(this.listBoxActivities, "Current activity cycle");
            this.listBoxActivities.HideSelection = false;
            this.listBoxActivities.Location = new System.Drawing.Point(9, 33);
            this.listBoxActivities.LockColumnSize = true;
            this.listBoxActivities.Name = "listBoxActivities";
            this.listBoxActivities.OwnerDraw = true;
            this.helpProvider1.SetShowHelp(this.listBoxActivities, true);
            this.listBoxActivities.Size = new System.Drawing.Size(187, 223);
            this.listBoxActivities.SmallImageList = this.imageListModes;
            this.listBoxActivities.TabIndex = 8;
            this.listBoxActivities.UseCompatibleStateImageBehavior = false;
            this.listBoxActivities.View = System.Windows.Forms.View.Details;
            this.listBoxActivities.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.listBoxActivities_DrawSubItem);
            this.listBoxActivities.DoubleClick += new System.EventHandler(this.listBoxActivities_DoubleClick);
            this.listBoxActivities.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listBoxActivities_MouseMove);
            this.listBoxActivities.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBoxActivities_MouseUp);
            // 
            // Activity
            // 
            this.Activity.Text = "Activity";
            this.Activity.Width = 172;
            // 
            // imageListModes
            // 
            this.imageListModes.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListModes.ImageStream")));
            this.imageListModes.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListModes.Images.SetKeyName(0, "FullRing.png");
            this.imageListModes.Images.SetKeyName(1, "RandomRing.png");
            this.imageListModes.Images.SetKeyName(2, "Ring.png");
            this.imageListModes.Images.SetKeyName(3, "Meter.png");
            // 
            // labelActivityCycleCaption
            // 
            this.labelActivityCycleCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelActivityCycleCaption.Location = new System.Drawing.Point(6, 9);
            this.labelActivityCycleCaption.Name = "labelActivityCycleCaption";
            this.labelActivityCycleCaption.Size = new System.Drawing.Size(184, 21);
            this.labelActivityCycleCaption.TabIndex = 7;
            this.labelActivityCycleCaption.Text = "Activity cycle";
            // 
            // tabControlMain
            // 
            this.tabControlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlMain.Controls.Add(this.tabPage1);
            this.tabControlMain.Controls.Add(this.tabPage2);
            this.tabControlMain.Location = new System.Drawing.Point(0, 37);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.Size = new System.Drawing.Size(417, 249);
            this.tabControlMain.TabIndex = 4;
            this.tabControlMain.SelectedIndexChanged += new System.EventHandler(this.tabControlMain_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(409, 223);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(409, 223);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // contextMenuActivityList
            // 
            this.contextMenuActivityList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyValuesFromToolStripMenuItem});
            this.contextMenuActivityList.Name = "contextMenuActivityList";
            this.contextMenuActivityList.Size = new System.Drawing.Size(168, 26);
            // 
            // copyValuesFromToolStripMenuItem
            // 
            this.copyValuesFromToolStripMenuItem.Name = "copyValuesFromToolStripMenuItem";
            this.copyValuesFromToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.copyValuesFromToolStripMenuItem.Text = "Copy values from";
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.buttonCopy);
            this.panelTop.Controls.Add(this.labelName);
            this.panelTop.Controls.Add(this.buttonPaste);
            this.panelTop.Controls.Add(this.textBoxName);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(417, 37);
            this.panelTop.TabIndex = 5;
            // 
            // buttonCopy
            // 
            this.buttonCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCopy.Image = ((System.Drawing.Image)(resources.GetObject("buttonCopy.Image")));
            this.buttonCopy.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
            this.buttonCopy.Location = new System.Drawing.Point(351, 4);
            this.buttonCopy.Name = "buttonCopy";
            this.buttonCopy.Size = new System.Drawing.Size(27, 27);
            this.buttonCopy.TabIndex = 7;
            this.buttonCopy.UseVisualStyleBackColor = true;
            this.buttonCopy.Click += new System.EventHandler(this.buttonCopy_Click);
            // 
            // labelName
            // 
            this.labelName.Location = new System.Drawing.Point(7, 8);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(56, 16);
            this.labelName.TabIndex = 6;
            this.labelName.Text = "Name:";
            // 
            // buttonPaste
            // 
            this.buttonPaste.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonPaste.Image = ((System.Drawing.Image)(resources.GetObject("buttonPaste.Image")));
            this.buttonPaste.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonPaste.Location = new System.Drawing.Point(383, 4);
            this.buttonPaste.Name = "buttonPaste";
            this.buttonPaste.Size = new System.Drawing.Size(28, 27);
            this.buttonPaste.TabIndex = 8;
            this.buttonPaste.UseVisualStyleBackColor = true;
            this.buttonPaste.Click += new System.EventHandler(this.buttonPaste_Click);
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(87, 5);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(187, 20);
            this.textBoxName.TabIndex = 5;
            this.textBoxName.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // panelActivityControls
            // 
            this.panelActivityControls.Controls.Add(this.activityControlLoadingTransport);
            this.panelActivityControls.Controls.Add(this.shotcreteAmount1);
            this.panelActivityControls.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelActivityControls.Location = new System.Drawing.Point(616, 0);
            this.panelActivityControls.Name = "panelActivityControls";
            this.panelActivityControls.Size = new System.Drawing.Size(352, 286);
            this.panelActivityControls.TabIndex = 6;
            this.panelActivityControls.Visible = false;
            // 
            // activityControlLoadingTransport
            // 
            this.activityControlLoadingTransport.ActivityTypeToShow = SyvoLia.Baseclasses.ActivityTypeEnum.LoadingTransport;
            this.activityControlLoadingTransport.Dirty = false;
            this.activityControlLoadingTransport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.activityControlLoadingTransport.GlobalEdit = false;
            this.activityControlLoadingTransport.LoadingTransportMode = default(SyvoLia.Baseclasses.LoadingTransportModeEnum);
            this.activityControlLoadingTransport.Location = new System.Drawing.Point(0, 0);
            this.activityControlLoadingTransport.MaximumHeight = -1;
            this.activityControlLoadingTransport.MinimumSize = new System.Drawing.Size(288, 0);
            this.activityControlLoadingTransport.Name = "activityControlLoadingTransport";
            this.activityControlLoadingTransport.PanelColor = System.Drawing.SystemColors.Control;
            this.activityControlLoadingTransport.RoundCornersForPanels = true;
            this.activityControlLoadingTransport.RoundedCorners = true;
            this.activityControlLoadingTransport.ShowMode = MineSimulator.ActivityProperties.ActivityControl.ShowModeEnum.DestinationsOnly;
            this.activityControlLoadingTransport.ShowNothing = false;
            this.activityControlLoadingTransport.ShowRoundInterval = false;
            this.activityControlLoadingTransport.Size = new System.Drawing.Size(352, 184);
            this.activityControlLoadingTransport.TabIndex = 0;
            this.activityControlLoadingTransport.DirtyChanged += new SimDataStorage.DirtyDelegate(this.activityControlLoadingTransport_DirtyChanged);
            this.activityControlLoadingTransport.Resize += new System.EventHandler(this.activityControlLoadingTransport_Resize);
            // 
            // shotcreteAmount1
            // 
            this.shotcreteAmount1.BackColor = System.Drawing.SystemColors.Control;
            this.shotcreteAmount1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.shotcreteAmount1.Location = new System.Drawing.Point(0, 184);
            this.shotcreteAmount1.Name = "shotcreteAmount1";
            this.shotcreteAmount1.Size = new System.Drawing.Size(352, 102);
            this.shotcreteAmount1.TabIndex = 1;
            // 
            // c1CommandHolder1
            // 
            this.c1CommandHolder1.Owner = this;
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.tabControlMain);
            this.panelLeft.Controls.Add(this.panelTop);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(417, 286);
            this.panelLeft.TabIndex = 7;
            // 
            // PropertyForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(968, 315);
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.panelActivityCycle);
            this.Controls.Add(this.panelActivityControls);
            this.Controls.Add(this.panelBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PropertyForm";
            this.Text = "Properties";
            this.Load += new System.EventHandler(this.PropertyForm_Load);
            this.panelBottom.ResumeLayout(false);
            this.panelActivityCycle.ResumeLayout(false);
            this.tabControlMain.ResumeLayout(false);
            this.contextMenuActivityList.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.panelActivityControls.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            this.panelLeft.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Panel panelActivityCycle;
        private System.Windows.Forms.TabControl tabControlMain;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Label labelActivityCycleCaption;
        private System.Windows.Forms.ContextMenuStrip contextMenuActivityList;
        private System.Windows.Forms.ToolStripMenuItem copyValuesFromToolStripMenuItem;
        private MineSimulator.Controls.ListViewEx listBoxActivities;
        private System.Windows.Forms.ColumnHeader Activity;
        private System.Windows.Forms.Label labelColor;
        private System.Windows.Forms.PageSetupDialog pageSetupDialog1;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Button buttonCopy;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Button buttonPaste;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panelActivityControls;
        private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
        private MineSimulator.ActivityProperties.ActivityControl activityControlLoadingTransport;
        private System.Windows.Forms.Panel panelLeft;
        private MineSimulator.Controls.ShotcreteAmount shotcreteAmount1;
        private System.Windows.Forms.ImageList imageListModes;
        private System.Windows.Forms.HelpProvider helpProvider1;
    }
}
