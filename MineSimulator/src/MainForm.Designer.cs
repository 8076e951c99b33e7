namespace MineSimulator
{
    public partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.StatusBar statusBar;
        private System.Windows.Forms.StatusBarPanel statusBarPanelMessage;
        private System.Windows.Forms.StatusBarPanel statusBarPanelStatus;
        private System.Windows.Forms.StatusBarPanel statusBarPanelSimStatStatus;
        private System.Windows.Forms.StatusBarPanel statusBarPanelPluginActivity;
        private C1.Win.C1Command.C1CommandLink c1CommandLink1;
        private C1.Win.C1Command.C1CommandLink c1CommandLink2;
        private C1.Win.C1Command.C1CommandLink c1CommandLink3;
        private C1.Win.C1Command.C1CommandLink c1CommandLink4;
        private C1.Win.C1Command.C1ToolBar setupBar;
        private C1.Win.C1Command.C1CommandLink menuPrevious;
        private C1.Win.C1Command.C1CommandLink menuNext;
        private C1.Win.C1Command.C1CommandLink menuSimulate;
        private C1.Win.C1Command.C1CommandLink toolbarSaveOutput;
        private C1.Win.C1Command.C1ToolBar toolBar;
        private C1.Win.C1Command.C1CommandLink toolBarNew;
        private C1.Win.C1Command.C1CommandLink toolBarOpen;
        private C1.Win.C1Command.C1CommandLink toolBarSave;
        private C1.Win.C1Command.C1CommandLink toolBarCut;
        private C1.Win.C1Command.C1CommandLink toolBarCopy;
        private C1.Win.C1Command.C1CommandLink toolBarPaste;
        private C1.Win.C1Command.C1CommandLink toolBarUndo;
        private C1.Win.C1Command.C1CommandLink toolBarRedo;
        private System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
        private C1.C1Excel.C1XLBook c1XLBook1;
        private C1.Win.C1Command.C1DockingTabPage c1DockingTabPage1;
        private C1.Win.C1Command.C1CommandDock c1CommandDockRunningSimulations;
        private C1.Win.C1Ribbon.RibbonApplicationMenu ribbonApplicationMenu1;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonNew;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonOpen;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonSave;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonSaveAs;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonSaveResults;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonAbout;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonExit;
        private C1.Win.C1Ribbon.RibbonConfigToolBar ribbonConfigToolBar1;
        private C1.Win.C1Ribbon.RibbonQat ribbonQat1;
        private C1.Win.C1Ribbon.RibbonTab ribbonTabStart;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroupSimulation;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonStartSimulation;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonStopSimulation;
        private C1.Win.C1Ribbon.RibbonToggleButton ribbonButtonAnimation;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup1;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroupSimulations;
        private MineSimulator.Controls.ComboboxControlHost comboboxControlHost1;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonCloseModel;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonRandomizeStartActivties;
        private C1.Win.C1Ribbon.RibbonToggleButton ribbonButtonUseRealProductionLength;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonControllerObjects;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonDetailedAmountStatistics;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroupDisplayOptions;
        private C1.Win.C1Ribbon.RibbonToggleButton ribbonButtonDisplayOptionNormal;
        private C1.Win.C1Ribbon.RibbonToggleButton ribbonButtonDisplayOptionActiveHeadings;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroupColour;
        private MineSimulator.Controls.ComboboxControlHost comboboxShowByAttributeColor;
        private C1.Win.C1Ribbon.RibbonTab ribbonTabSetup;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroupGlobalData;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonVehicles;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonFaceProfiles;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonActivityCycles;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonShiftSchedules;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonRockProperties;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonOperatorCosts;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonMaterials;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonMinerals;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonDisturbances;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonAttributes;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonPrecheckConfigurations;
        private C1.Win.C1Ribbon.RibbonTab ribbonTabSettings;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonImport;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonExport;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroupDatabase;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonDatabase;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonCompactDatabase;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroupSettings;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonLogging;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroupProperties;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonProperties;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonComments;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroupOther;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonLicenseInfo;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroupSupport;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonRequestSupport;
        private System.Drawing.SizeF AutoScaleDimensions;
        private System.Drawing.Size ClientSize;
        private System.Windows.Forms.Padding Margin;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
