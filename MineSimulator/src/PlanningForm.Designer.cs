namespace MineSimulator
{
    partial class PlanningForm
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.extendedPanel1 = new ExtendedPanel.ExtendedPanel();
            this.extendedPanelPlanning = new ExtendedPanel.ExtendedPanel();
            this.c1ToolBar2 = new C1.Win.C1Command.C1ToolBar();
            this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
            this.cShowTransportDestination = new C1.Win.C1Command.C1Command();
            this.clShowTransportDestinatioons = new C1.Win.C1Command.C1CommandLink();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.planningPart2 = new MineSimulator.PlanningPart();
            this.c1CommandDockBottom = new C1.Win.C1Command.C1CommandDock();
            this.panelMode = new System.Windows.Forms.Panel();
            this.tabControlDesignMode = new Dotnetrix.Controls.TabControlEX();
            this.tabPageDesign = new Dotnetrix.Controls.TabPageEX();
            this.tabPagePlanning = new Dotnetrix.Controls.TabPageEX();
            this.tabPagePlanningLocations = new Dotnetrix.Controls.TabPageEX();
            this.extendedPanel1.SuspendLayout();
            this.extendedPanelPlanning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandDockBottom)).BeginInit();
            this.panelMode.SuspendLayout();
            this.tabControlDesignMode.SuspendLayout();
            this.SuspendLayout();
            // 
            // extendedPanel1
            // 
            this.extendedPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.extendedPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.extendedPanel1.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanel1.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanel1.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.extendedPanel1.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanel1.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanel1.Controls.Add(this.extendedPanelPlanning);
            this.extendedPanel1.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanel1.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanel1.Location = new System.Drawing.Point(16, 16);
            this.extendedPanel1.Name = "extendedPanel1";
            this.extendedPanel1.ShowCaption = false;
            this.extendedPanel1.Size = new System.Drawing.Size(792, 392);
            this.extendedPanel1.TabIndex = 11;
            // 
            // extendedPanelPlanning
            // 
            this.extendedPanelPlanning.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.extendedPanelPlanning.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanelPlanning.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanelPlanning.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.extendedPanelPlanning.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanelPlanning.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanelPlanning.Controls.Add(this.c1ToolBar2);
            this.extendedPanelPlanning.Controls.Add(this.splitter1);
            this.extendedPanelPlanning.Controls.Add(this.planningPart2);
            this.extendedPanelPlanning.Controls.Add(this.c1CommandDockBottom);
            this.extendedPanelPlanning.Controls.Add(this.panelMode);
            this.extendedPanelPlanning.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanelPlanning.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanelPlanning.Location = new System.Drawing.Point(8, 8);
            this.extendedPanelPlanning.Name = "extendedPanelPlanning";
            this.extendedPanelPlanning.ShowCaption = false;
            this.extendedPanelPlanning.Size = new System.Drawing.Size(776, 376);
            this.extendedPanelPlanning.TabIndex = 0;
            // 
            // c1ToolBar2
            // 
            this.c1ToolBar2.AccessibleName = "Tool Bar";
            this.c1ToolBar2.AutoSize = false;
            this.c1ToolBar2.CommandHolder = this.c1CommandHolder1;
            this.c1ToolBar2.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.clShowTransportDestinatioons});
            this.c1ToolBar2.Location = new System.Drawing.Point(599, 207);
            this.c1ToolBar2.Name = "c1ToolBar2";
            this.c1ToolBar2.Size = new System.Drawing.Size(29, 24);
            this.c1ToolBar2.Text = "c1ToolBarShowInfo";
            this.c1ToolBar2.VisualStyle = C1.Win.C1Command.VisualStyle.Office2007Blue;
            this.c1ToolBar2.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2007Blue;
            // 
            // c1CommandHolder1
            // 
            this.c1CommandHolder1.Commands.Add(this.cShowTransportDestination);
            this.c1CommandHolder1.Owner = this;
            // 
            // cShowTransportDestination
            // 
            this.cShowTransportDestination.CheckAutoToggle = true;
            this.cShowTransportDestination.Image = MineSim.flag;
            this.cShowTransportDestination.Name = "cShowTransportDestination";
            this.cShowTransportDestination.ShortcutText = "";
            this.cShowTransportDestination.Text = "Show transport destination";
            this.cShowTransportDestination.ToolTipText = "Shows destinations in 3D view for selected section/object";
            this.cShowTransportDestination.Click += new C1.Win.C1Command.ClickEventHandler(this.cShowTransportDestination_Click);
            // 
            // clShowTransportDestinatioons
            // 
            this.clShowTransportDestinatioons.Command = this.cShowTransportDestination;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(360, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 352);
            this.splitter1.TabIndex = 14;
            this.splitter1.TabStop = false;
            this.splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter1_SplitterMoved);
            // 
            // planningPart2
            // 
            this.planningPart2.DirtyCallback = null;
            this.planningPart2.Dock = System.Windows.Forms.DockStyle.Left;
            this.planningPart2.Location = new System.Drawing.Point(24, 0);
            this.planningPart2.LockType = LockTypeEnum.None;
            this.planningPart2.Name = "planningPart2";
            this.planningPart2.Size = new System.Drawing.Size(336, 352);
            this.planningPart2.TabIndex = 0;
            this.planningPart2.VerticalPosition = 0;
            // 
            // c1CommandDockBottom
            // 
            this.c1CommandDockBottom.AutoSize = false;
            this.c1CommandDockBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.c1CommandDockBottom.Id = 1;
            this.c1CommandDockBottom.Location = new System.Drawing.Point(24, 352);
            this.c1CommandDockBottom.Name = "c1CommandDockBottom";
            this.c1CommandDockBottom.Size = new System.Drawing.Size(752, 24);
            // 
            // panelMode
            // 
            this.panelMode.Controls.Add(this.tabControlDesignMode);
            this.panelMode.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelMode.Location = new System.Drawing.Point(0, 0);
            this.panelMode.Name = "panelMode";
            this.panelMode.Size = new System.Drawing.Size(24, 376);
            this.panelMode.TabIndex = 5;
            // 
            // tabControlDesignMode
            // 
            this.tabControlDesignMode.Alignment = System.Windows.Forms.TabAlignment.Left;
            this.tabControlDesignMode.BackColor = System.Drawing.SystemColors.Control;
            this.tabControlDesignMode.Controls.Add(this.tabPageDesign);
            this.tabControlDesignMode.Controls.Add(this.tabPagePlanning);
            this.tabControlDesignMode.Controls.Add(this.tabPagePlanningLocations);
            this.tabControlDesignMode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlDesignMode.Location = new System.Drawing.Point(0, 0);
            this.tabControlDesignMode.Multiline = true;
            this.tabControlDesignMode.Name = "tabControlDesignMode";
            this.tabControlDesignMode.SelectedIndex = 0;
            this.tabControlDesignMode.Size = new System.Drawing.Size(24, 376);
            this.tabControlDesignMode.TabIndex = 0;
            this.tabControlDesignMode.SelectedIndexChanged += new System.EventHandler(this.tabControlDesignMode_SelectedIndexChanged);
            // 
            // tabPageDesign
            // 
            this.tabPageDesign.Location = new System.Drawing.Point(27, 4);
            this.tabPageDesign.Name = "tabPageDesign";
            this.tabPageDesign.Size = new System.Drawing.Size(0, 368);
            this.tabPageDesign.TabIndex = 1;
            this.tabPageDesign.Text = "Design";
            // 
            // tabPagePlanning
            // 
            this.tabPagePlanning.Location = new System.Drawing.Point(27, 4);
            this.tabPagePlanning.Name = "tabPagePlanning";
            this.tabPagePlanning.Size = new System.Drawing.Size(-7, 368);
            this.tabPagePlanning.TabIndex = 0;
            this.tabPagePlanning.Text = "Planning";
            // 
            // tabPagePlanningLocations
            // 
            this.tabPagePlanningLocations.Location = new System.Drawing.Point(27, 4);
            this.tabPagePlanningLocations.Name = "tabPagePlanningLocations";
            this.tabPagePlanningLocations.Size = new System.Drawing.Size(-7, 368);
            this.tabPagePlanningLocations.TabIndex = 2;
            this.tabPagePlanningLocations.Text = "Planning (locations)";
            // 
            // PlanningForm
            // 
            this.Controls.Add(this.extendedPanel1);
            this.Name = "PlanningForm";
            this.Size = new System.Drawing.Size(824, 416);
            this.Load += new System.EventHandler(this.PlanningForm_Load);
            this.Resize += new System.EventHandler(this.PlanningForm_Resize);
            this.extendedPanel1.ResumeLayout(false);
            this.extendedPanelPlanning.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandDockBottom)).EndInit();
            this.panelMode.ResumeLayout(false);
            this.tabControlDesignMode.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
