/*
 * Builds the main window: ribbon tabs of simulation, setup and settings buttons, toolbars, a
 * tabbed work area, a running-simulations dock and a status bar.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.C1Command;
using System.Collections.Generic;
using System.Drawing;
using C1.Win.C1Ribbon;

namespace MineSimulator
{
    public partial class MainForm : C1.Win.C1Ribbon.C1RibbonForm, SyvoLia.WorkManagement.IWorkManagerHost
    {
        /// <summary>
        /// Layout is suspended first and resumed only after every control is added, so the form
        /// lays out once.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.panelBottom = new System.Windows.Forms.Panel();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.statusBarPanelMessage = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelStatus = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelSimStatStatus = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelPluginActivity = new System.Windows.Forms.StatusBarPanel();
            this.c1CommandLink1 = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLink2 = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLink3 = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLink4 = new C1.Win.C1Command.C1CommandLink();
            this.setupBar = new C1.Win.C1Command.C1ToolBar();
            this.menuPrevious = new C1.Win.C1Command.C1CommandLink();
            this.menuNext = new C1.Win.C1Command.C1CommandLink();
            this.menuSimulate = new C1.Win.C1Command.C1CommandLink();
            this.toolbarSaveOutput = new C1.Win.C1Command.C1CommandLink();
            this.toolBar = new C1.Win.C1Command.C1ToolBar();
            this.toolBarNew = new C1.Win.C1Command.C1CommandLink();
            this.toolBarOpen = new C1.Win.C1Command.C1CommandLink();
            this.toolBarSave = new C1.Win.C1Command.C1CommandLink();
            this.toolBarCut = new C1.Win.C1Command.C1CommandLink();
            this.toolBarCopy = new C1.Win.C1Command.C1CommandLink();
            this.toolBarPaste = new C1.Win.C1Command.C1CommandLink();
            this.toolBarUndo = new C1.Win.C1Command.C1CommandLink();
            this.toolBarRedo = new C1.Win.C1Command.C1CommandLink();
            this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
            this.c1XLBook1 = new C1.C1Excel.C1XLBook();
            this.c1CommandDockWorkArea = new C1.Win.C1Command.C1CommandDock();
            this.c1DockingTab1 = new C1.Win.C1Command.C1DockingTab();
            this.c1DockingTabPage1 = new C1.Win.C1Command.C1DockingTabPage();
            this.c1CommandDockRunningSimulations = new C1.Win.C1Command.C1CommandDock();
            this.c1Ribbon1 = new C1.Win.C1Ribbon.C1Ribbon();
            this.ribbonApplicationMenu1 = new C1.Win.C1Ribbon.RibbonApplicationMenu();
            this.ribbonButtonNew = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonOpen = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonSave = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonSaveAs = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonSaveResults = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonAbout = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonExit = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonConfigToolBar1 = new C1.Win.C1Ribbon.RibbonConfigToolBar();
            this.ribbonQat1 = new C1.Win.C1Ribbon.RibbonQat();
            this.ribbonTabStart = new C1.Win.C1Ribbon.RibbonTab();
            this.ribbonGroupSimulation = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonButtonStartSimulation = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonStopSimulation = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonAnimation = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.ribbonButtonRecord = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.ribbonGroup1 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonButtonStartAllSimulations = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonStopAll = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonCloneModel = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroupSimulations = new C1.Win.C1Ribbon.RibbonGroup();
            this.comboboxControlHost1 = new MineSimulator.Controls.ComboboxControlHost();
            this.ribbonButtonCloseModel = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroupModelOptions = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonButtonRandomizeStartActivties = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonUseRealProductionLength = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.ribbonButtonControllerObjects = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonDetailedAmountStatistics = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroupDisplayOptions = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonButtonDisplayOptionNormal = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.ribbonButtonDisplayOptionActiveHeadings = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.ribbonGroupColour = new C1.Win.C1Ribbon.RibbonGroup();
            this.comboboxShowByAttributeColor = new MineSimulator.Controls.ComboboxControlHost();
            this.ribbonTabSetup = new C1.Win.C1Ribbon.RibbonTab();
            this.ribbonGroupGlobalData = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonButtonVehicles = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonFaceProfiles = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonActivityCycles = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonShiftSchedules = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonRockProperties = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonOperatorCosts = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonMaterials = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonMinerals = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonDisturbances = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonAttributes = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonPrecheckConfigurations = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonTabSettings = new C1.Win.C1Ribbon.RibbonTab();
            this.ribbonGroupImportUpdate = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonButtonImport = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonExport = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroupDatabase = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonButtonDatabase = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonCompactDatabase = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroupSettings = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonButtonLogging = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroupProperties = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonButtonProperties = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonComments = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroupOther = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonButtonLicenseInfo = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroupSupport = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonButtonRequestSupport = new C1.Win.C1Ribbon.RibbonButton();
            this.panelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelMessage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSimStatStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelPluginActivity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandDockWorkArea)).BeginInit();
            this.c1CommandDockWorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1DockingTab1)).BeginInit();
            this.c1DockingTab1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandDockRunningSimulations)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Ribbon1)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "");
            this.imageList.Images.SetKeyName(3, "");
            this.imageList.Images.SetKeyName(4, "");
            this.imageList.Images.SetKeyName(5, "");
            this.imageList.Images.SetKeyName(6, "");
            this.imageList.Images.SetKeyName(7, "");
            this.imageList.Images.SetKeyName(8, "");
            this.imageList.Images.SetKeyName(9, "");
            this.imageList.Images.SetKeyName(10, "");
            this.imageList.Images.SetKeyName(11, "");
            this.imageList.Images.SetKeyName(12, "green_light.png");
            this.imageList.Images.SetKeyName(13, "red_light.png");
            this.imageList.Images.SetKeyName(14, "");
            this.imageList.Images.SetKeyName(15, "");
            this.imageList.Images.SetKeyName(16, "");
            this.imageList.Images.SetKeyName(17, "record-icon.png");
            this.imageList.Images.SetKeyName(18, "stop-icon.png");
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.progressBar);
            this.panelBottom.Controls.Add(this.statusBar);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 534);
            this.panelBottom.Margin = new System.Windows.Forms.Padding(2);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(1019, 22);
            this.panelBottom.TabIndex = 2;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(230, 52);
            this.progressBar.Margin = new System.Windows.Forms.Padding(2);
            this.progressBar.Maximum = 150;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(123, 14);
            this.progressBar.TabIndex = 7;
            this.progressBar.Visible = false;
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 2);
            this.statusBar.Margin = new System.Windows.Forms.Padding(2);
            this.statusBar.Name = "statusBar";
            this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanelMessage,
            this.statusBarPanelStatus,
            this.statusBarPanelSimStatStatus,
            this.statusBarPanelPluginActivity});
            this.statusBar.ShowPanels = true;
            this.statusBar.Size = new System.Drawing.Size(1019, 20);
            this.statusBar.TabIndex = 4;
            // 
            // statusBarPanelMessage
            // 
            this.statusBarPanelMessage.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.statusBarPanelMessage.MinWidth = 100;
            this.statusBarPanelMessage.Name = "statusBarPanelMessage";
            // 
            // statusBarPanelStatus
            // 
            this.statusBarPanelStatus.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.statusBarPanelStatus.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
            this.statusBarPanelStatus.MinWidth = 50;
            this.statusBarPanelStatus.Name = "statusBarPanelStatus";
            this.statusBarPanelStatus.Width = 50;
            // 
            // statusBarPanelSimStatStatus
            // 
            this.statusBarPanelSimStatStatus.MinWidth = 0;
            this.statusBarPanelSimStatStatus.Name = "statusBarPanelSimStatStatus";
            this.statusBarPanelSimStatStatus.Width = 0;
            // 
            // statusBarPanelPluginActivity
            // 
            this.statusBarPanelPluginActivity.Icon = ((System.Drawing.Icon)(resources.GetObject("statusBarPanelPluginActivity.Icon")));
            this.statusBarPanelPluginActivity.Name = "statusBarPanelPluginActivity";
            this.statusBarPanelPluginActivity.ToolTipText = "Activities from work plugin";
            this.statusBarPanelPluginActivity.Width = 250;
            // 
            // setupBar
            // 
            this.setupBar.AccessibleName = "Tool Bar";
            this.setupBar.AutoSize = false;
            this.setupBar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(254)))));
            this.setupBar.ButtonAlign = System.Drawing.StringAlignment.Near;
            this.setupBar.ButtonLayoutVert = C1.Win.C1Command.ButtonLayoutEnum.LayoutCenter;
            this.setupBar.ButtonLookVert = C1.Win.C1Command.ButtonLookFlags.Text | C1.Win.C1Command.ButtonLookFlags.Image;
            this.setupBar.CommandHolder = null;
            this.setupBar.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.menuPrevious,
            this.menuNext,
            this.menuSimulate,
            this.toolbarSaveOutput});
            this.setupBar.CustomizeOptions = C1.Win.C1Command.CustomizeOptionsFlags.LockToolbarMoving | C1.Win.C1Command.CustomizeOptionsFlags.LockCommandDocking | C1.Win.C1Command.CustomizeOptionsFlags.LockFloatingDocking;
            this.setupBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.setupBar.Location = new System.Drawing.Point(0, 52);
            this.setupBar.Movable = false;
            this.setupBar.Name = "setupBar";
            this.setupBar.Size = new System.Drawing.Size(688, 26);
            this.setupBar.Text = "c1ToolBar1";
            this.setupBar.VisualStyle = C1.Win.C1Command.VisualStyle.Custom;
            this.setupBar.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Blue;
            // 
            // menuPrevious
            // 
            this.menuPrevious.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.menuPrevious.Delimiter = true;
            this.menuPrevious.Text = "<< Prev";
            // 
            // menuNext
            // 
            this.menuNext.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text;
            this.menuNext.Text = "Next >>";
            // 
            // menuSimulate
            // 
            this.menuSimulate.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text | C1.Win.C1Command.ButtonLookFlags.Image;
            this.menuSimulate.Delimiter = true;
            // 
            // toolbarSaveOutput
            // 
            this.toolbarSaveOutput.ButtonLook = C1.Win.C1Command.ButtonLookFlags.Text | C1.Win.C1Command.ButtonLookFlags.Image;
            this.toolbarSaveOutput.Delimiter = true;
            // 
            // toolBar
            // 
            this.toolBar.AccessibleName = "Tool Bar";
            this.toolBar.AutoSize = false;
            this.toolBar.ButtonAlign = System.Drawing.StringAlignment.Near;
            this.toolBar.ButtonLayoutHorz = C1.Win.C1Command.ButtonLayoutEnum.TextBelowImage;
            this.toolBar.ButtonLayoutVert = C1.Win.C1Command.ButtonLayoutEnum.LayoutCenter;
            this.toolBar.ButtonLookVert = C1.Win.C1Command.ButtonLookFlags.Text | C1.Win.C1Command.ButtonLookFlags.Image;
            this.toolBar.CommandHolder = null;
            this.toolBar.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.toolBarNew,
            this.toolBarOpen,
            this.toolBarSave,
            this.toolBarCut,
            this.toolBarCopy,
            this.toolBarPaste,
            this.toolBarUndo,
            this.toolBarRedo});
            this.toolBar.CustomizeOptions = C1.Win.C1Command.CustomizeOptionsFlags.LockToolbarMoving | C1.Win.C1Command.CustomizeOptionsFlags.LockCommandDocking | C1.Win.C1Command.CustomizeOptionsFlags.LockFloatingDocking;
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolBar.Location = new System.Drawing.Point(0, 23);
            this.toolBar.Movable = false;
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(688, 29);
            this.toolBar.Text = "c1ToolBar1";
            this.toolBar.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Blue;
            // 
            // toolBarCut
            // 
            this.toolBarCut.Delimiter = true;
            // 
            // toolBarUndo
            // 
            this.toolBarUndo.Delimiter = true;
            // 
            // printPreviewDialog1
            // 
            this.printPreviewDialog1.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.printPreviewDialog1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.printPreviewDialog1.ClientSize = new System.Drawing.Size(400, 300);
            this.printPreviewDialog1.Enabled = true;
            this.printPreviewDialog1.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog1.Icon")));
            this.printPreviewDialog1.Name = "printPreviewDialog1";
            this.printPreviewDialog1.Visible = false;
            // 
            // c1CommandDockWorkArea
            // 
            this.c1CommandDockWorkArea.Controls.Add(this.c1DockingTab1);
            this.c1CommandDockWorkArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1CommandDockWorkArea.DockingStyle = C1.Win.C1Command.DockingStyle.Extended;
            this.c1CommandDockWorkArea.Id = 6;
            this.c1CommandDockWorkArea.Location = new System.Drawing.Point(0, 153);
            this.c1CommandDockWorkArea.Margin = new System.Windows.Forms.Padding(2);
            this.c1CommandDockWorkArea.Name = "c1CommandDockWorkArea";
            this.c1CommandDockWorkArea.Size = new System.Drawing.Size(1019, 268);
            // 
            // c1DockingTab1
            // 
            this.c1DockingTab1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.c1DockingTab1.CanMoveTabs = true;
            this.c1DockingTab1.Controls.Add(this.c1DockingTabPage1);
            this.c1DockingTab1.HotTrack = true;
            this.c1DockingTab1.Location = new System.Drawing.Point(0, 0);
            this.c1DockingTab1.Margin = new System.Windows.Forms.Padding(2);
            this.c1DockingTab1.MultiLine = true;
            this.c1DockingTab1.Name = "c1DockingTab1";
            this.c1DockingTab1.ShowCaption = true;
            this.c1DockingTab1.ShowTabList = true;
            this.c1DockingTab1.Size = new System.Drawing.Size(1019, 268);
            this.c1DockingTab1.TabIndex = 0;
            this.c1DockingTab1.TabsSpacing = 5;
            this.c1DockingTab1.TabStyle = C1.Win.C1Command.TabStyleEnum.VisualStudio2005;
            this.c1DockingTab1.VisualStyle = C1.Win.C1Command.VisualStyle.Office2013;
            this.c1DockingTab1.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2013;
            this.c1DockingTab1.SelectedIndexChanging += new C1.Win.C1Command.SelectedIndexChangingEventHandler(this.c1DockingTab1_SelectedIndexChanging);
            // 
            // c1DockingTabPage1
            // 
            this.c1DockingTabPage1.CaptionVisible = true;
            this.c1DockingTabPage1.Location = new System.Drawing.Point(0, 24);
            this.c1DockingTabPage1.Name = "c1DockingTabPage1";
            this.c1DockingTabPage1.Size = new System.Drawing.Size(1019, 244);
            this.c1DockingTabPage1.TabIndex = 0;
            this.c1DockingTabPage1.Text = "Page1";
            // 
            // c1CommandDockRunningSimulations
            // 
            this.c1CommandDockRunningSimulations.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.c1CommandDockRunningSimulations.Id = 9;
            this.c1CommandDockRunningSimulations.Location = new System.Drawing.Point(0, 421);
            this.c1CommandDockRunningSimulations.Margin = new System.Windows.Forms.Padding(2);
            this.c1CommandDockRunningSimulations.Name = "c1CommandDockRunningSimulations";
            this.c1CommandDockRunningSimulations.Size = new System.Drawing.Size(1019, 113);
            // 
            // c1Ribbon1
            // 
            this.c1Ribbon1.ApplicationMenuHolder = this.ribbonApplicationMenu1;
            this.c1Ribbon1.ConfigToolBarHolder = this.ribbonConfigToolBar1;
            this.c1Ribbon1.Location = new System.Drawing.Point(0, 0);
            this.c1Ribbon1.Name = "c1Ribbon1";
            this.c1Ribbon1.QatHolder = this.ribbonQat1;
            this.c1Ribbon1.Size = new System.Drawing.Size(1019, 153);
            this.c1Ribbon1.Tabs.Add(this.ribbonTabStart);
            this.c1Ribbon1.Tabs.Add(this.ribbonTabSetup);
            this.c1Ribbon1.Tabs.Add(this.ribbonTabSettings);
            // 
            // ribbonApplicationMenu1
            // 
            this.ribbonApplicationMenu1.LargeImage = MineSim.syvolia_symbol_RGB_32x32;
            this.ribbonApplicationMenu1.LeftPaneItems.Add(this.ribbonButtonNew);
            this.ribbonApplicationMenu1.LeftPaneItems.Add(this.ribbonButtonOpen);
            this.ribbonApplicationMenu1.LeftPaneItems.Add(this.ribbonButtonSave);
            this.ribbonApplicationMenu1.LeftPaneItems.Add(this.ribbonButtonSaveAs);
            this.ribbonApplicationMenu1.LeftPaneItems.Add(this.ribbonButtonSaveResults);
            this.ribbonApplicationMenu1.LeftPaneItems.Add(this.ribbonButtonAbout);
            this.ribbonApplicationMenu1.LeftPaneItems.Add(this.ribbonButtonExit);
            this.ribbonApplicationMenu1.Name = "ribbonApplicationMenu1";
            // 
            // ribbonButtonNew
            // 
            this.ribbonButtonNew.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonNew.LargeImage")));
            this.ribbonButtonNew.Name = "ribbonButtonNew";
            this.ribbonButtonNew.Text = "New";
            this.ribbonButtonNew.Click += new System.EventHandler(this.ribbonButtonNew_Click);
            // 
            // ribbonButtonOpen
            // 
            this.ribbonButtonOpen.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonOpen.LargeImage")));
            this.ribbonButtonOpen.Name = "ribbonButtonOpen";
            this.ribbonButtonOpen.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.ribbonButtonOpen.Text = "Open";
            this.ribbonButtonOpen.Click += new System.EventHandler(this.ribbonButtonOpen_Click);
            // 
            // ribbonButtonSave
            // 
            this.ribbonButtonSave.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonSave.LargeImage")));
            this.ribbonButtonSave.Name = "ribbonButtonSave";
            this.ribbonButtonSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.ribbonButtonSave.Text = "Save";
            this.ribbonButtonSave.Click += new System.EventHandler(this.ribbonButtonSave_Click);
            // 
            // ribbonButtonSaveAs
            // 
            this.ribbonButtonSaveAs.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonSaveAs.LargeImage")));
            this.ribbonButtonSaveAs.Name = "ribbonButtonSaveAs";
            this.ribbonButtonSaveAs.Text = "Save as...";
            this.ribbonButtonSaveAs.Click += new System.EventHandler(this.ribbonButtonSaveAs_Click);
            // 
            // ribbonButtonSaveResults
            // 
            this.ribbonButtonSaveResults.LargeImage = MineSim.SaveResult_32x32;
            this.ribbonButtonSaveResults.Name = "ribbonButtonSaveResults";
            this.ribbonButtonSaveResults.Text = "Save result";
            this.ribbonButtonSaveResults.Click += new System.EventHandler(this.ribbonButtonSaveResults_Click);
            // 
            // ribbonButtonAbout
            // 
            this.ribbonButtonAbout.LargeImage = MineSim.About_flat_32x32;
            this.ribbonButtonAbout.Name = "ribbonButtonAbout";
            this.ribbonButtonAbout.Text = "About";
            this.ribbonButtonAbout.Click += new System.EventHandler(this.ribbonButtonAbout_Click);
            // 
            // ribbonButtonExit
            // 
            this.ribbonButtonExit.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonExit.LargeImage")));
            this.ribbonButtonExit.Name = "ribbonButtonExit";
            this.ribbonButtonExit.Text = "Exit";
            this.ribbonButtonExit.Click += new System.EventHandler(this.ribbonButtonExit_Click);
            // 
            // ribbonConfigToolBar1
            // 
            this.ribbonConfigToolBar1.Name = "ribbonConfigToolBar1";
            // 
            // ribbonQat1
            // 
            this.ribbonQat1.Name = "ribbonQat1";
            // 
            // ribbonTabStart
            // 
            this.ribbonTabStart.Groups.Add(this.ribbonGroupSimulation);
            this.ribbonTabStart.Groups.Add(this.ribbonGroup1);
            this.ribbonTabStart.Groups.Add(this.ribbonGroupSimulations);
            this.ribbonTabStart.Groups.Add(this.ribbonGroupModelOptions);
            this.ribbonTabStart.Groups.Add(this.ribbonGroupDisplayOptions);
            this.ribbonTabStart.Groups.Add(this.ribbonGroupColour);
            this.ribbonTabStart.Name = "ribbonTabStart";
            this.ribbonTabStart.Text = "Start";
            // 
            // ribbonGroupSimulation
            // 
            this.ribbonGroupSimulation.Items.Add(this.ribbonButtonStartSimulation);
            this.ribbonGroupSimulation.Items.Add(this.ribbonButtonStopSimulation);
            this.ribbonGroupSimulation.Items.Add(this.ribbonButtonAnimation);
            this.ribbonGroupSimulation.Items.Add(this.ribbonButtonRecord);
            this.ribbonGroupSimulation.Name = "ribbonGroupSimulation";
            this.ribbonGroupSimulation.Text = "Simulation";
            // 
            // ribbonButtonStartSimulation
            // 
            this.ribbonButtonStartSimulation.LargeImage = MineSim.StartArrow32x32;
            this.ribbonButtonStartSimulation.Name = "ribbonButtonStartSimulation";
            this.ribbonButtonStartSimulation.SmallImage = MineSim.StartArrow16x16;
            this.ribbonButtonStartSimulation.Text = "Start simulation";
            this.ribbonButtonStartSimulation.Click += new System.EventHandler(this.ribbonButtonStartSimulation_Click);
            // 
            // ribbonButtonStopSimulation
            // 
            this.ribbonButtonStopSimulation.Enabled = false;
            this.ribbonButtonStopSimulation.LargeImage = MineSim.StopSimulation_32x32;
            this.ribbonButtonStopSimulation.Name = "ribbonButtonStopSimulation";
            this.ribbonButtonStopSimulation.SmallImage = MineSim.StopSimulation_16x16;
            this.ribbonButtonStopSimulation.Text = "Stop simulation";
            this.ribbonButtonStopSimulation.Click += new System.EventHandler(this.ribbonButtonStopSimulation_Click);
            // 
            // ribbonButtonAnimation
            // 
            this.ribbonButtonAnimation.LargeImage = MineSim.AnimationOn_flat_32x32;
            this.ribbonButtonAnimation.Name = "ribbonButtonAnimation";
            this.ribbonButtonAnimation.Pressed = true;
            this.ribbonButtonAnimation.SmallImage = MineSim.Animation_flat_16x16;
            this.ribbonButtonAnimation.Text = "Use animation";
            this.ribbonButtonAnimation.Click += new System.EventHandler(this.ribbonButtonAnimation_Click);
            // 
            // ribbonButtonRecord
            // 
            this.ribbonButtonRecord.LargeImage = MineSim.Record_off_flat_32x32;
            this.ribbonButtonRecord.Name = "ribbonButtonRecord";
            this.ribbonButtonRecord.SmallImage = MineSim.Record_off_flat_16x16;
            this.ribbonButtonRecord.Text = "Record simulation";
            this.ribbonButtonRecord.Click += new System.EventHandler(this.ribbonButtonRecord_Click);
            // 
            // ribbonGroup1
            // 
            this.ribbonGroup1.Items.Add(this.ribbonButtonStartAllSimulations);
            this.ribbonGroup1.Items.Add(this.ribbonButtonStopAll);
            this.ribbonGroup1.Items.Add(this.ribbonButtonCloneModel);
            this.ribbonGroup1.Name = "ribbonGroup1";
            this.ribbonGroup1.Text = "Multiple simulations";
            // 
            // ribbonButtonStartAllSimulations
            // 
            this.ribbonButtonStartAllSimulations.LargeImage = MineSim.startmultiple_32x32;
            this.ribbonButtonStartAllSimulations.Name = "ribbonButtonStartAllSimulations";
            this.ribbonButtonStartAllSimulations.SmallImage = MineSim.startmultiple_16x16;
            this.ribbonButtonStartAllSimulations.Text = "Start All";
            this.ribbonButtonStartAllSimulations.Click += new System.EventHandler(this.ribbonButtonStartAllSimulations_Click);
            // 
            // ribbonButtonStopAll
            // 
            this.ribbonButtonStopAll.Enabled = false;
            this.ribbonButtonStopAll.LargeImage = MineSim.Stop_multiple_flat_32x32;
            this.ribbonButtonStopAll.Name = "ribbonButtonStopAll";
            this.ribbonButtonStopAll.SmallImage = MineSim.Stop_multiple_flat_16x16;
            this.ribbonButtonStopAll.Text = "Stop All";
            this.ribbonButtonStopAll.Click += new System.EventHandler(this.ribbonButtonStopAll_Click);
            // 
            // ribbonButtonCloneModel
            // 
            this.ribbonButtonCloneModel.Enabled = false;
            this.ribbonButtonCloneModel.LargeImage = MineSim.Cloone_model_flat_32x32;
            this.ribbonButtonCloneModel.Name = "ribbonButtonCloneModel";
            this.ribbonButtonCloneModel.SmallImage = MineSim.Clone_model_flat_16x16;
            this.ribbonButtonCloneModel.Text = "Clone model";
            this.ribbonButtonCloneModel.Click += new System.EventHandler(this.ribbonButtonCloneModel_Click);
            // 
            // ribbonGroupSimulations
            // 
            this.ribbonGroupSimulations.Items.Add(this.comboboxControlHost1);
            this.ribbonGroupSimulations.Items.Add(this.ribbonButtonCloseModel);
            this.ribbonGroupSimulations.Name = "ribbonGroupSimulations";
            this.ribbonGroupSimulations.Text = "Simulations";
            // 
            // comboboxControlHost1
            // 
            this.comboboxControlHost1.BackColor = System.Drawing.SystemColors.Control;
            this.comboboxControlHost1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboboxControlHost1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboboxControlHost1.LabelText = "Model";
            this.comboboxControlHost1.Name = "comboboxControlHost1";
            this.comboboxControlHost1.SelectedIndex = -1;
            this.comboboxControlHost1.SelectedItem = null;
            this.comboboxControlHost1.SelectedIndexChanged += new System.EventHandler(this.comboboxControlHost1_SelectedIndexChanged);
            // 
            // ribbonButtonCloseModel
            // 
            this.ribbonButtonCloseModel.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCloseModel.LargeImage")));
            this.ribbonButtonCloseModel.Name = "ribbonButtonCloseModel";
            this.ribbonButtonCloseModel.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCloseModel.SmallImage")));
            this.ribbonButtonCloseModel.Text = "Close model";
            this.ribbonButtonCloseModel.Click += new System.EventHandler(this.ribbonButtonCloseModel_Click);
            // 
            // ribbonGroupModelOptions
            // 
            this.ribbonGroupModelOptions.Items.Add(this.ribbonButtonRandomizeStartActivties);
            this.ribbonGroupModelOptions.Items.Add(this.ribbonButtonUseRealProductionLength);
            this.ribbonGroupModelOptions.Items.Add(this.ribbonButtonControllerObjects);
            this.ribbonGroupModelOptions.Items.Add(this.ribbonButtonDetailedAmountStatistics);
            this.ribbonGroupModelOptions.Name = "ribbonGroupModelOptions";
            this.ribbonGroupModelOptions.Text = "Model options";
            // 
            // ribbonButtonRandomizeStartActivties
            // 
            this.ribbonButtonRandomizeStartActivties.LargeImage = MineSim.RandomStartActivities_flat_32x32;
            this.ribbonButtonRandomizeStartActivties.Name = "ribbonButtonRandomizeStartActivties";
            this.ribbonButtonRandomizeStartActivties.SmallImage = MineSim.RandomStartActivities_flat_16x16;
            this.ribbonButtonRandomizeStartActivties.Text = "Randomize start activities";
            this.ribbonButtonRandomizeStartActivties.Click += new System.EventHandler(this.ribbonButtonRandomizeStartActivties_Click);
            // 
            // ribbonButtonUseRealProductionLength
            // 
            this.ribbonButtonUseRealProductionLength.LargeImage = MineSim.Use_dev_distances_flat_32x32;
            this.ribbonButtonUseRealProductionLength.Name = "ribbonButtonUseRealProductionLength";
            this.ribbonButtonUseRealProductionLength.SmallImage = MineSim.Use_dev_distances_flat_16x16;
            this.ribbonButtonUseRealProductionLength.Text = "Use real development length";
            this.ribbonButtonUseRealProductionLength.Click += new System.EventHandler(this.ribbonButtonUseRealProductionLength_Click);
            // 
            // ribbonButtonControllerObjects
            // 
            this.ribbonButtonControllerObjects.LargeImage = MineSim.Controller_objects_flat_32x32;
            this.ribbonButtonControllerObjects.Name = "ribbonButtonControllerObjects";
            this.ribbonButtonControllerObjects.SmallImage = MineSim.Controller_objects_flat_16x16;
            this.ribbonButtonControllerObjects.Text = "Controller objects";
            this.ribbonButtonControllerObjects.Click += new System.EventHandler(this.ribbonButtonControllerObjects_Click);
            // 
            // ribbonButtonDetailedAmountStatistics
            // 
            this.ribbonButtonDetailedAmountStatistics.LargeImage = MineSim.Detailed_Amount_Statistics_flat_32x32;
            this.ribbonButtonDetailedAmountStatistics.Name = "ribbonButtonDetailedAmountStatistics";
            this.ribbonButtonDetailedAmountStatistics.SmallImage = MineSim.Detailed_Amount_Statistics_flat_16x16;
            this.ribbonButtonDetailedAmountStatistics.Text = "Detailed amount statistics settings";
            this.ribbonButtonDetailedAmountStatistics.Click += new System.EventHandler(this.ribbonButtonDetailedAmountStatistics_Click);
            // 
            // ribbonGroupDisplayOptions
            // 
            this.ribbonGroupDisplayOptions.Items.Add(this.ribbonButtonDisplayOptionNormal);
            this.ribbonGroupDisplayOptions.Items.Add(this.ribbonButtonDisplayOptionActiveHeadings);
            this.ribbonGroupDisplayOptions.Name = "ribbonGroupDisplayOptions";
            this.ribbonGroupDisplayOptions.Text = "Display options";
            this.ribbonGroupDisplayOptions.Visible = false;
            // 
            // ribbonButtonDisplayOptionNormal
            // 
            this.ribbonButtonDisplayOptionNormal.LargeImage = MineSim.Display_option_normal_flat_32x32;
            this.ribbonButtonDisplayOptionNormal.Name = "ribbonButtonDisplayOptionNormal";
            this.ribbonButtonDisplayOptionNormal.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonDisplayOptionNormal.SmallImage")));
            this.ribbonButtonDisplayOptionNormal.Tag = "0";
            this.ribbonButtonDisplayOptionNormal.Text = "Normal";
            this.ribbonButtonDisplayOptionNormal.PressedChanged += new System.EventHandler(this.OnDisplayOption_PressedChanged);
            // 
            // ribbonButtonDisplayOptionActiveHeadings
            // 
            this.ribbonButtonDisplayOptionActiveHeadings.LargeImage = MineSim.Display_option_Active_headings_flat_32x32;
            this.ribbonButtonDisplayOptionActiveHeadings.Name = "ribbonButtonDisplayOptionActiveHeadings";
            this.ribbonButtonDisplayOptionActiveHeadings.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonDisplayOptionActiveHeadings.SmallImage")));
            this.ribbonButtonDisplayOptionActiveHeadings.Tag = "1";
            this.ribbonButtonDisplayOptionActiveHeadings.Text = "Active headings";
            this.ribbonButtonDisplayOptionActiveHeadings.PressedChanged += new System.EventHandler(this.OnDisplayOption_PressedChanged);
            // 
            // ribbonGroupColour
            // 
            this.ribbonGroupColour.Items.Add(this.comboboxShowByAttributeColor);
            this.ribbonGroupColour.Name = "ribbonGroupColour";
            this.ribbonGroupColour.Text = "Colours";
            this.ribbonGroupColour.Visible = false;
            // 
            // comboboxShowByAttributeColor
            // 
            this.comboboxShowByAttributeColor.BackColor = System.Drawing.SystemColors.Control;
            this.comboboxShowByAttributeColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboboxShowByAttributeColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboboxShowByAttributeColor.LabelText = "Color";
            this.comboboxShowByAttributeColor.Name = "comboboxShowByAttributeColor";
            this.comboboxShowByAttributeColor.SelectedIndex = -1;
            this.comboboxShowByAttributeColor.SelectedItem = null;
            this.comboboxShowByAttributeColor.Text = "Color:";
            this.comboboxShowByAttributeColor.SelectedIndexChanged += new System.EventHandler(this.comboboxShowByAttributeColor_SelectedIndexChanged);
            // 
            // ribbonTabSetup
            // 
            this.ribbonTabSetup.Groups.Add(this.ribbonGroupGlobalData);
            this.ribbonTabSetup.Name = "ribbonTabSetup";
            this.ribbonTabSetup.Text = "Setup global data";
            // 
            // ribbonGroupGlobalData
            // 
            this.ribbonGroupGlobalData.Items.Add(this.ribbonButtonVehicles);
            this.ribbonGroupGlobalData.Items.Add(this.ribbonButtonFaceProfiles);
            this.ribbonGroupGlobalData.Items.Add(this.ribbonButtonActivityCycles);
            this.ribbonGroupGlobalData.Items.Add(this.ribbonButtonShiftSchedules);
            this.ribbonGroupGlobalData.Items.Add(this.ribbonButtonRockProperties);
            this.ribbonGroupGlobalData.Items.Add(this.ribbonButtonOperatorCosts);
            this.ribbonGroupGlobalData.Items.Add(this.ribbonButtonMaterials);
            this.ribbonGroupGlobalData.Items.Add(this.ribbonButtonMinerals);
            this.ribbonGroupGlobalData.Items.Add(this.ribbonButtonDisturbances);
            this.ribbonGroupGlobalData.Items.Add(this.ribbonButtonAttributes);
            this.ribbonGroupGlobalData.Items.Add(this.ribbonButtonPrecheckConfigurations);
            this.ribbonGroupGlobalData.Name = "ribbonGroupGlobalData";
            this.ribbonGroupGlobalData.Text = "Global data";
            // 
            // ribbonButtonVehicles
            // 
            this.ribbonButtonVehicles.LargeImage = MineSim.Vehicle;
            this.ribbonButtonVehicles.Name = "ribbonButtonVehicles";
            this.ribbonButtonVehicles.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonVehicles.SmallImage")));
            this.ribbonButtonVehicles.Text = "Vehicles";
            this.ribbonButtonVehicles.Click += new System.EventHandler(this.ribbonButtonVehicles_Click);
            // 
            // ribbonButtonFaceProfiles
            // 
            this.ribbonButtonFaceProfiles.LargeImage = MineSim.FaceProfile;
            this.ribbonButtonFaceProfiles.Name = "ribbonButtonFaceProfiles";
            this.ribbonButtonFaceProfiles.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonFaceProfiles.SmallImage")));
            this.ribbonButtonFaceProfiles.Text = "Face profiles";
            this.ribbonButtonFaceProfiles.Click += new System.EventHandler(this.ribbonButtonFaceProfiles_Click);
            // 
            // ribbonButtonActivityCycles
            // 
            this.ribbonButtonActivityCycles.LargeImage = MineSim.ActivityCycle_flat_32x32;
            this.ribbonButtonActivityCycles.Name = "ribbonButtonActivityCycles";
            this.ribbonButtonActivityCycles.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonActivityCycles.SmallImage")));
            this.ribbonButtonActivityCycles.Text = "Activity cycles";
            this.ribbonButtonActivityCycles.Click += new System.EventHandler(this.ribbonButtonActivityCycles_Click);
            // 
            // ribbonButtonShiftSchedules
            // 
            this.ribbonButtonShiftSchedules.LargeImage = MineSim.Calendar_flat_32x32;
            this.ribbonButtonShiftSchedules.Name = "ribbonButtonShiftSchedules";
            this.ribbonButtonShiftSchedules.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonShiftSchedules.SmallImage")));
            this.ribbonButtonShiftSchedules.Text = "Shift schedules";
            this.ribbonButtonShiftSchedules.Click += new System.EventHandler(this.ribbonButtonShiftSchedules_Click);
            // 
            // ribbonButtonRockProperties
            // 
            this.ribbonButtonRockProperties.LargeImage = MineSim.Rock_properties_flat_32x32;
            this.ribbonButtonRockProperties.Name = "ribbonButtonRockProperties";
            this.ribbonButtonRockProperties.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonRockProperties.SmallImage")));
            this.ribbonButtonRockProperties.Text = "Rock properties";
            this.ribbonButtonRockProperties.Click += new System.EventHandler(this.ribbonButtonRockProperties_Click);
            // 
            // ribbonButtonOperatorCosts
            // 
            this.ribbonButtonOperatorCosts.LargeImage = MineSim.Costs_flat_32x32;
            this.ribbonButtonOperatorCosts.Name = "ribbonButtonOperatorCosts";
            this.ribbonButtonOperatorCosts.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonOperatorCosts.SmallImage")));
            this.ribbonButtonOperatorCosts.Text = "Operator costs";
            this.ribbonButtonOperatorCosts.Click += new System.EventHandler(this.ribbonButtonOperatorCosts_Click);
            // 
            // ribbonButtonMaterials
            // 
            this.ribbonButtonMaterials.LargeImage = MineSim.Materials;
            this.ribbonButtonMaterials.Name = "ribbonButtonMaterials";
            this.ribbonButtonMaterials.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonMaterials.SmallImage")));
            this.ribbonButtonMaterials.Text = "Materials";
            this.ribbonButtonMaterials.Click += new System.EventHandler(this.ribbonButtonMaterials_Click);
            // 
            // ribbonButtonMinerals
            // 
            this.ribbonButtonMinerals.LargeImage = MineSim.Minerals;
            this.ribbonButtonMinerals.Name = "ribbonButtonMinerals";
            this.ribbonButtonMinerals.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonMinerals.SmallImage")));
            this.ribbonButtonMinerals.Text = "Minerals";
            this.ribbonButtonMinerals.Click += new System.EventHandler(this.ribbonButtonMinerals_Click);
            // 
            // ribbonButtonDisturbances
            // 
            this.ribbonButtonDisturbances.LargeImage = MineSim.Disturbance_flat_32x32;
            this.ribbonButtonDisturbances.Name = "ribbonButtonDisturbances";
            this.ribbonButtonDisturbances.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonDisturbances.SmallImage")));
            this.ribbonButtonDisturbances.Text = "Disturbances";
            this.ribbonButtonDisturbances.Click += new System.EventHandler(this.ribbonButtonDisturbances_Click);
            // 
            // ribbonButtonAttributes
            // 
            this.ribbonButtonAttributes.LargeImage = MineSim.Attributes_flat_32x32;
            this.ribbonButtonAttributes.Name = "ribbonButtonAttributes";
            this.ribbonButtonAttributes.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonAttributes.SmallImage")));
            this.ribbonButtonAttributes.Text = "Attributes";
            this.ribbonButtonAttributes.Click += new System.EventHandler(this.ribbonButtonAttributes_Click);
            // 
            // ribbonButtonPrecheckConfigurations
            // 
            this.ribbonButtonPrecheckConfigurations.LargeImage = MineSim.Precheck_flat_32x32;
            this.ribbonButtonPrecheckConfigurations.Name = "ribbonButtonPrecheckConfigurations";
            this.ribbonButtonPrecheckConfigurations.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonPrecheckConfigurations.SmallImage")));
            this.ribbonButtonPrecheckConfigurations.Text = "Precheck configurations";
            this.ribbonButtonPrecheckConfigurations.Click += new System.EventHandler(this.ribbonButtonPrecheckConfigurations_Click);
            // 
            // ribbonTabSettings
            // 
            this.ribbonTabSettings.Groups.Add(this.ribbonGroupImportUpdate);
            this.ribbonTabSettings.Groups.Add(this.ribbonGroupDatabase);
            this.ribbonTabSettings.Groups.Add(this.ribbonGroupSettings);
            this.ribbonTabSettings.Groups.Add(this.ribbonGroupProperties);
            this.ribbonTabSettings.Groups.Add(this.ribbonGroupOther);
            this.ribbonTabSettings.Groups.Add(this.ribbonGroupSupport);
            this.ribbonTabSettings.Name = "ribbonTabSettings";
            this.ribbonTabSettings.Text = "Settings/Data";
            // 
            // ribbonGroupImportUpdate
            // 
            this.ribbonGroupImportUpdate.Items.Add(this.ribbonButtonImport);
            this.ribbonGroupImportUpdate.Items.Add(this.ribbonButtonExport);
            this.ribbonGroupImportUpdate.Name = "ribbonGroupImportUpdate";
            this.ribbonGroupImportUpdate.Text = "Import / Export";
            // 
            // ribbonButtonImport
            // 
            this.ribbonButtonImport.LargeImage = MineSim.Import_flat_32x32;
            this.ribbonButtonImport.Name = "ribbonButtonImport";
            this.ribbonButtonImport.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonImport.SmallImage")));
            this.ribbonButtonImport.Text = "Import";
            this.ribbonButtonImport.Click += new System.EventHandler(this.ribbonButtonImport_Click);
            // 
            // ribbonButtonExport
            // 
            this.ribbonButtonExport.LargeImage = MineSim.Export_flat_32x32;
            this.ribbonButtonExport.Name = "ribbonButtonExport";
            this.ribbonButtonExport.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonExport.SmallImage")));
            this.ribbonButtonExport.Text = "Export";
            this.ribbonButtonExport.Click += new System.EventHandler(this.ribbonButtonExport_Click);
            // 
            // ribbonGroupDatabase
            // 
            this.ribbonGroupDatabase.Items.Add(this.ribbonButtonDatabase);
            this.ribbonGroupDatabase.Items.Add(this.ribbonButtonCompactDatabase);
            this.ribbonGroupDatabase.Name = "ribbonGroupDatabase";
            this.ribbonGroupDatabase.Text = "Database";
            // 
            // ribbonButtonDatabase
            // 
            this.ribbonButtonDatabase.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonDatabase.LargeImage")));
            this.ribbonButtonDatabase.Name = "ribbonButtonDatabase";
            this.ribbonButtonDatabase.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonDatabase.SmallImage")));
            this.ribbonButtonDatabase.Text = "Database";
            this.ribbonButtonDatabase.Click += new System.EventHandler(this.ribbonButtonDatabase_Click);
            // 
            // ribbonButtonCompactDatabase
            // 
            this.ribbonButtonCompactDatabase.LargeImage = MineSim.Compact_database_32x32;
            this.ribbonButtonCompactDatabase.Name = "ribbonButtonCompactDatabase";
            this.ribbonButtonCompactDatabase.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCompactDatabase.SmallImage")));
            this.ribbonButtonCompactDatabase.Text = "Compact database";
            this.ribbonButtonCompactDatabase.Click += new System.EventHandler(this.ribbonButtonCompactDatabase_Click);
            // 
            // ribbonGroupSettings
            // 
            this.ribbonGroupSettings.Items.Add(this.ribbonButtonLogging);
            this.ribbonGroupSettings.Name = "ribbonGroupSettings";
            this.ribbonGroupSettings.Text = "Settings";
            // 
            // ribbonButtonLogging
            // 
            this.ribbonButtonLogging.LargeImage = MineSim.Log_settings_flat_32x32;
            this.ribbonButtonLogging.Name = "ribbonButtonLogging";
            this.ribbonButtonLogging.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonLogging.SmallImage")));
            this.ribbonButtonLogging.Text = "Vehicle logging";
            this.ribbonButtonLogging.Click += new System.EventHandler(this.ribbonButtonLogging_Click);
            // 
            // ribbonGroupProperties
            // 
            this.ribbonGroupProperties.Items.Add(this.ribbonButtonProperties);
            this.ribbonGroupProperties.Items.Add(this.ribbonButtonComments);
            this.ribbonGroupProperties.Name = "ribbonGroupProperties";
            this.ribbonGroupProperties.Text = "Simulation properties";
            // 
            // ribbonButtonProperties
            // 
            this.ribbonButtonProperties.LargeImage = MineSim.Properties_flat_32x32;
            this.ribbonButtonProperties.Name = "ribbonButtonProperties";
            this.ribbonButtonProperties.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonProperties.SmallImage")));
            this.ribbonButtonProperties.Text = "Properties";
            this.ribbonButtonProperties.Click += new System.EventHandler(this.ribbonButtonProperties_Click);
            // 
            // ribbonButtonComments
            // 
            this.ribbonButtonComments.LargeImage = MineSim.Comments_flat_32x32;
            this.ribbonButtonComments.Name = "ribbonButtonComments";
            this.ribbonButtonComments.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonComments.SmallImage")));
            this.ribbonButtonComments.Text = "Simulation comments";
            this.ribbonButtonComments.Click += new System.EventHandler(this.ribbonButtonComments_Click);
            // 
            // ribbonGroupOther
            // 
            this.ribbonGroupOther.Items.Add(this.ribbonButtonLicenseInfo);
            this.ribbonGroupOther.Name = "ribbonGroupOther";
            this.ribbonGroupOther.Text = "License";
            // 
            // ribbonButtonLicenseInfo
            // 
            this.ribbonButtonLicenseInfo.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonLicenseInfo.LargeImage")));
            this.ribbonButtonLicenseInfo.Name = "ribbonButtonLicenseInfo";
            this.ribbonButtonLicenseInfo.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonLicenseInfo.SmallImage")));
            this.ribbonButtonLicenseInfo.Text = "License Info";
            this.ribbonButtonLicenseInfo.Click += new System.EventHandler(this.ribbonButtonLicenseInfo_Click);
            // 
            // ribbonGroupSupport
            // 
            this.ribbonGroupSupport.Items.Add(this.ribbonButtonRequestSupport);
            this.ribbonGroupSupport.Name = "ribbonGroupSupport";
            this.ribbonGroupSupport.Text = "Support";
            // 
            // ribbonButtonRequestSupport
            // 
            this.ribbonButtonRequestSupport.LargeImage = MineSim.Phone_flat_32x32;
            this.ribbonButtonRequestSupport.Name = "ribbonButtonRequestSupport";
            this.ribbonButtonRequestSupport.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonRequestSupport.SmallImage")));
            this.ribbonButtonRequestSupport.Text = "Request Support";
            this.ribbonButtonRequestSupport.Click += new System.EventHandler(this.ribbonButtonRequestSupport_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(1019, 556);
            this.Controls.Add(this.c1CommandDockWorkArea);
            this.Controls.Add(this.c1Ribbon1);
            this.Controls.Add(this.c1CommandDockRunningSimulations);
            this.Controls.Add(this.panelBottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "MainForm";
            this.Text = "Mine simulator";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Office2010Blue;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyUp);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.panelBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelMessage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSimStatStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelPluginActivity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandDockWorkArea)).EndInit();
            this.c1CommandDockWorkArea.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1DockingTab1)).EndInit();
            this.c1DockingTab1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandDockRunningSimulations)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1Ribbon1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
