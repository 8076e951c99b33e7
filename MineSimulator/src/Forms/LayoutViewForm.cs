/*
 * Shows a read-only, planning-mode 3D view of the model's current layout and keeps it up to date
 * from a background thread. On load the form restores its saved bounds and builds the 3D control.
 * If the control exists, it starts a worker that clones ModelData.Layout and hands the clone to
 * the control on the UI thread, then waits on a ManualResetEvent until Refresh signals it.
 * LoadData must run before the form loads, because the worker reads ModelData right away. Closing
 * saves the window bounds and aborts the worker.
 */
namespace MineSimulator.Forms
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;

    using PelviNor;

    using SyvoLia.Baseclasses;
    using SyvoLia.Core.Settings;

    using SimDataStorage;

    using Extensions;

    #endregion

    /// <summary>
    /// The layout view displays the outline of an active layout.
    /// </summary>
    public class LayoutViewForm : Form
    {
        /// <summary>
        /// Created by the worker thread, so it stays null until the worker starts, and a Refresh
        /// call before then does nothing.
        /// </summary>
        private ManualResetEvent mre = null;

        private ModelDataHolder ModelData = null;

        private DeveloperGUI DesignControl = null;                 // 3D control for planning

        private delegate void UpdateStatusBarDelegate(string message);
        private delegate void FunctionWithNoParametersDelegate();

        /// <summary>
        /// Set to null once closing has aborted the worker, so a second close does not abort it
        /// again.
        /// </summary>
        private Thread LayoutHandlingProcessHandle = null;

        /// <summary>
        /// The active layout is maintained in this thread.
        /// </summary>
        private LayoutData Layout = null;

        private IContainer components = null;

        private C1.Win.C1Ribbon.C1StatusBar c1StatusBar1;
        private C1.Win.C1Ribbon.RibbonLabel ribbonLabelStatus;
        private C1.Win.C1Command.C1ToolBar c1ToolBarMain;
        private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
        private C1.Win.C1Command.C1Command c1CommandZoomToSelected;
        private C1.Win.C1Command.C1CommandDock c1CommandDock1;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkZoomToSelected;

        private SectionData SelectedSection = null;

        #region Constructors

        public LayoutViewForm()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Initializes data for the external form
        /// </summary>
        /// <param name="modelData">The model data reference</param>
        public void LoadData(ModelDataHolder modelData)
        {
            this.ModelData = modelData;
        }
        
        /// <summary>
        /// Clears the current selection first so that only sec ends up selected. DesignControl
        /// exists only after Load, so calling this earlier fails.
        /// </summary>
        public void SelectSection(SectionData sec, bool zoomTo)
        {
            DesignControl.ClearSelection();
            DesignControl.Select((Section)sec);
        }

        /// <summary>
        /// Re-creates the layout drawing
        /// </summary>
        public new void Refresh()
        {
            // Wakes the worker to clone and redraw the layout. Several calls made before the
            // worker waits again collapse into a single redraw, because the event simply stays
            // set.
            if (mre != null)
            {
                mre.Set();
            }
        }

        #endregion

        #region Private methods

        private void LoadFormSettings()
        {
            try
            {
                // A window that was saved exactly at (0,0) matches Point.Empty and is therefore
                // treated as never stored.
                Point FormLocation = SyvoLiaSettings.Default.LayoutViewPosition;
                // Check if the stored value has been used
                if (FormLocation != Point.Empty)
                {
                    this.Location = FormLocation;
                }
                Size FormSize = SyvoLiaSettings.Default.LayoutViewSize;
                // Check if the size has been read previously
                if (FormSize != Size.Empty)
                {
                    this.Size = FormSize;
                }
            }
            catch
            { }
        }

        private void SaveFormSettings()
        {
            try
            {
                // Bounds are stored only in the Normal state, so maximized or minimized bounds
                // never overwrite the last normal ones. The settings are still saved either way.
                if (this.WindowState == FormWindowState.Normal)
                {
                    SyvoLiaSettings.Default.LayoutViewPosition = this.Location;
                    SyvoLiaSettings.Default.LayoutViewSize = this.Size;
                }
                SyvoLiaSettings.Default.Save();
            }
            catch
            { }
        }
        
        private void Create3DControl()
        {
            try
            {
                // If construction throws, the exception is swallowed and DesignControl stays null,
                // and Load then starts no worker.
                this.DesignControl = new DeveloperGUI();
                this.DesignControl.Location = new Point(100, 10);
                this.DesignControl.Dock = DockStyle.Fill;
                this.DesignControl.SetDisplayMode(DeveloperGUI.DisplayLayoutMode.Planner);
                // Set the background and border color
                this.DesignControl.BackColor = DataStorage.Instance.FrameBackgroundColor;
                this.DesignControl.FrameBackColor = DataStorage.Instance.BackgroundColor;
                // Assign controls to form
                this.Controls.AddRange(new Control[] { this.DesignControl });
                // The view is display-only; editing happens elsewhere.
                this.DesignControl.AllowEdit = false;

                this.DesignControl.RegistryRoot = SettingsRepository.FullRegistryPath + "Planning";
            }
            catch (Exception)
            {
            }
        }

        private void LoadLayoutThread()
        {
            // Create an initial section to display
            SectionData sectionObj = new SectionData(this.ModelData.Settings);
            // Gives the control a section base built from the model settings before the first
            // layout is assigned.
            this.DesignControl.SetSectionBase(sectionObj);

            // Setup a wait event
            this.mre = new ManualResetEvent(false);
            // Each pass rebuilds the view once and then blocks until Refresh signals again.
            while (Thread.CurrentThread.ThreadState != System.Threading.ThreadState.Aborted)
            {
                UpdateStatusBar("Updating layout...");

                // Check if a new layout exists
                this.Layout = this.ModelData.Layout.Clone();
                // Assign the 3D model
                this.Assign3DModelTo3DControl();

                UpdateStatusBar(null);

                // Reset re-arms the event so the next pass blocks until the next Refresh.
                this.mre.WaitOne();
                this.mre.Reset();
                // A short pause before the next rebuild.
                if (Thread.CurrentThread.ThreadState != System.Threading.ThreadState.Aborted)
                    Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Update the status bar
        /// </summary>
        private void UpdateStatusBar(string message)
        {
            // Called from the worker, this re-enters itself on the UI thread through Invoke, which
            // blocks the worker until the label is updated. A null message clears the label.
            if (this.InvokeRequired)
            {
                UpdateStatusBarDelegate d = new UpdateStatusBarDelegate(UpdateStatusBar);
                this.Invoke(d, new object[] { message });
            }
            else
            {
                this.ribbonLabelStatus.Text = message;
            }
        }

        /// <summary>
        /// Assign the read 3D model to the active editor and display it (thread safe)
        /// </summary>
        private void Assign3DModelTo3DControl()
        {
            // The worker stores its clone in Layout and then, through the blocking Invoke, assigns
            // it on the UI thread. The control is therefore only touched by the thread that owns
            // it.
            if (this.InvokeRequired)
            {
                FunctionWithNoParametersDelegate d = new FunctionWithNoParametersDelegate(Assign3DModelTo3DControl);
                this.Invoke(d, new object[] { }); 
            }
            else
            {
                // Attach to the 3D control
                this.DesignControl.ModelContent = this.Layout;
            }
        }

        #endregion

        #region Event handling methods

        /// <summary>
        /// The order matters: saved bounds are applied first, then the control is built, and the
        /// thread starts only if the control was created.
        /// </summary>
        private void LayoutViewForm_Load(object sender, EventArgs e)
        {
            // Load settings
            LoadFormSettings();
            // Create a new 3D control for the planning forms
            Create3DControl();

            // Create a thread to handle the process of loading and handling a 3D model
            if (this.DesignControl != null)
            {
                LayoutHandlingProcessHandle = new Thread(new ThreadStart(this.LoadLayoutThread));
                LayoutHandlingProcessHandle.Start();
            }
        }

        private void LayoutViewForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Store window position and size
            SaveFormSettings();
            // Terminate the background process (if it is still running)
            if (this.LayoutHandlingProcessHandle != null && this.LayoutHandlingProcessHandle.ThreadState != System.Threading.ThreadState.Aborted)
            {
                // Aborting ends the worker even while it is blocked in WaitOne.
                this.LayoutHandlingProcessHandle.Abort();
                this.LayoutHandlingProcessHandle = null;
            }
        }
        #endregion

        private void c1CommandZoomToSelected_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            // Passes the toolbar command on to the 3D control, which does the zooming.
            this.DesignControl.TriggerEvent(CommandsAndStates.ZoomToSelected);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer component container when called from Dispose rather than from
            // a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Besides building the toolbar and status bar, this wires the Load and FormClosing
        /// handlers that start and stop the worker, and the Click handler of the zoom command.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayoutViewForm));
            this.c1StatusBar1 = new C1.Win.C1Ribbon.C1StatusBar();
            this.ribbonLabelStatus = new C1.Win.C1Ribbon.RibbonLabel();
            this.c1ToolBarMain = new C1.Win.C1Command.C1ToolBar();
            this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
            this.c1CommandLinkZoomToSelected = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandDock1 = new C1.Win.C1Command.C1CommandDock();
            this.c1CommandZoomToSelected = new C1.Win.C1Command.C1Command();
            ((System.ComponentModel.ISupportInitialize)(this.c1StatusBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandDock1)).BeginInit();
            this.c1CommandDock1.SuspendLayout();
            this.SuspendLayout();
            // 
            // c1StatusBar1
            // 
            this.c1StatusBar1.LeftPaneItems.Add(this.ribbonLabelStatus);
            this.c1StatusBar1.Location = new System.Drawing.Point(0, 240);
            this.c1StatusBar1.Name = "c1StatusBar1";
            this.c1StatusBar1.Size = new System.Drawing.Size(284, 22);
            // 
            // ribbonLabelStatus
            // 
            this.ribbonLabelStatus.Name = "ribbonLabelStatus";
            this.ribbonLabelStatus.Text = "Status";
            // 
            // c1ToolBarMain
            // 
            this.c1ToolBarMain.AccessibleName = "Tool Bar";
            this.c1ToolBarMain.AutoSize = false;
            this.c1ToolBarMain.CommandHolder = this.c1CommandHolder1;
            this.c1ToolBarMain.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLinkZoomToSelected});
            this.c1ToolBarMain.Location = new System.Drawing.Point(0, 0);
            this.c1ToolBarMain.Movable = false;
            this.c1ToolBarMain.Name = "c1ToolBarMain";
            this.c1ToolBarMain.Size = new System.Drawing.Size(29, 32);
            this.c1ToolBarMain.Text = "c1ToolBar1";
            this.c1ToolBarMain.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Blue;
            // 
            // c1CommandHolder1
            // 
            this.c1CommandHolder1.Commands.Add(this.c1CommandZoomToSelected);
            this.c1CommandHolder1.Owner = this;
            // 
            // c1CommandLinkZoomToSelected
            // 
            this.c1CommandLinkZoomToSelected.Command = this.c1CommandZoomToSelected;
            this.c1CommandLinkZoomToSelected.Text = "Zoom to selected";
            // 
            // c1CommandDock1
            // 
            this.c1CommandDock1.Controls.Add(this.c1ToolBarMain);
            this.c1CommandDock1.Id = 1;
            this.c1CommandDock1.Location = new System.Drawing.Point(0, 0);
            this.c1CommandDock1.Name = "c1CommandDock1";
            this.c1CommandDock1.Size = new System.Drawing.Size(284, 32);
            // 
            // c1CommandZoomToSelected
            // 
            this.c1CommandZoomToSelected.Image = MineSim.Magnifyer;
            this.c1CommandZoomToSelected.Name = "c1CommandZoomToSelected";
            this.c1CommandZoomToSelected.ShortcutText = "";
            this.c1CommandZoomToSelected.Text = "Zoom to selected";
            this.c1CommandZoomToSelected.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandZoomToSelected_Click);
            // 
            // LayoutViewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.c1CommandDock1);
            this.Controls.Add(this.c1StatusBar1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LayoutViewForm";
            this.Text = "Layout view";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LayoutViewForm_FormClosing);
            this.Load += new System.EventHandler(this.LayoutViewForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.c1StatusBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandDock1)).EndInit();
            this.c1CommandDock1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
