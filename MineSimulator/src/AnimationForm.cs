/*
 * Shows animated views of simulation models, with a single model filling the window or one tab per
 * model when multiple simulations are enabled. AnimationModels ties each model to its DeveloperGUI
 * view, and in multiple mode each tab page's Tag points to the same entry. Callers add models with
 * AddSimulationModel, feed events through UpdateAnimation, and push text and state changes through
 * SetTimeString, SetStatusString and UpdateUIStateForModel. Toolbar and key commands start, pause,
 * speed up or slow down simulations through SimulationModelManager. Window geometry, the update
 * interval and the property window layout are read from SettingsRepository at construction and
 * written back on change or close, and each model's view settings go into its UserData under key
 * 101.
 */
namespace MineSimulator {
    using CodeSupport;
    using C1.Win.C1Command;
    using Extensions;
    using log4net;
    using MineSimulator.Dialog_boxes;
    using PelviNor;
    using SimCore;
    using SimDataStorage;
    using SimLink;
    using SyvoLia.Baseclasses;
    using SyvoLia.Core;
    using SyvoLia.Core.Settings;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class AnimationForm : Form {
        /// <summary>
        /// The form itself only ever invokes this with doCallback false, so the receiver gets state
        /// changes that came from user clicks here and is not asked to report them back.
        /// </summary>
        public delegate void StartButtonChangedDelegate(SimulationModelInfo modelInfo, SimulationStateEnum state, bool doCallback);

        /// <summary>
        /// May be null, in which case SetSimulateButtonStates skips the notification entirely.
        /// </summary>
        private StartButtonChangedDelegate CallbackButton;
        /// <summary>
        /// Entries are kept in the order they were added. In single mode the list holds at most one
        /// entry, which CurrentAnimationModel reads at index 0.
        /// </summary>
        private List<AnimationModelInfo> AnimationModels = new List<AnimationModelInfo>();
        /// <summary>
        /// Null whenever no properties window is open. ShowProperties creates it on demand, and the
        /// closing handler and the selection handlers set it back to null.
        /// </summary>
        private PropertiesForm PropertyWindow;
        /// <summary>
        /// Starts at 600 and is replaced by LoadSettings. The speed commands double or halve it,
        /// and every change is passed to SimulationModelManager for each model and saved to
        /// settings.
        /// </summary>
        private double SimulationUpdateInterval = 600;
        // The saved window size, set again on Load: the form's auto-scaling widens it before that.
        private Size SavedSize;
        /// <summary>
        /// The logger is named after SimulationModelManager's type, so this form's entries appear
        /// under that type's name.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(SimulationModelManager));
        /// <summary>
        /// True only while DeveloperGUI_sectionSelected is running.
        /// </summary>
        private bool MeSendingEvent;
        /// <summary>
        /// Starts as an empty point and size, and the constructor overwrites each part that is
        /// found in settings. It is handed to each new PropertiesForm and compared with the form's
        /// layout when that window closes.
        /// </summary>
        private FormPropertiesLayout PropertyWindowLayout;
        private C1DockingTab c1DockingTabMain;
        private C1DockingTabPage c1DockingTabPage1;
        /// <summary>
        /// Fixed at construction. It decides between the tab layout and the single panel, and
        /// whether Start All is shown.
        /// </summary>
        private bool ShowMultipleSimulations;
        private Panel panelMain;
        private C1CommandDock c1CommandDockMain;
        private C1Command c1CommandStartAll;
        private C1CommandLink c1CommandLinkStartAll;
        private C1Command cLayer;
        private C1CommandLink clLayers;
        private C1Command cShowHideLocations;
        private C1ToolBar c1ToolBar1;
        private C1CommandLink clShowHideLocations;
        private C1Command cBackgroundColor;
        private C1CommandLink clBackgroundColor;
        private StatusBarPanel statusBarPanelSimUpdateInterval;
        private C1ToolBar c1ToolBarAnimationControls;
        private C1CommandHolder c1CommandHolder1;
        private C1CommandDock c1CommandDockTools;
        private C1CommandLink clStartSimulation;
        private C1Command cStartSimulation;
        private ImageList imageListToolbar;
        private C1CommandLink clIncreaseSpeed;
        private C1Command cIncreaseSpeed;
        private C1CommandLink clDecreaseSpeed;
        private C1Command cDecreaseSpeed;
        private StatusBar statusBar1;
        private StatusBarPanel statusBarPanelTime;
        private StatusBarPanel statusBarPanelStatus;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// InitializeComponent runs first, because LoadSettings sets Size, Location and WindowState
        /// on the finished form. The property window layout is restored afterwards, and each part
        /// stays empty when its key is missing.
        /// </summary>
        public AnimationForm(bool showMultipleSimulations, StartButtonChangedDelegate callback) {
            this.InitializeComponent();
            this.ShowMultipleSimulations = showMultipleSimulations;
            this.LoadSettings();
            this.CallbackButton = callback;
            this.PropertyWindowLayout = new FormPropertiesLayout(Point.Empty, Size.Empty);
            // A null default means a missing key leaves the empty Location in place. A present
            // value is stored as text and parsed back with Helper.Parse.
            object responseValue = SettingsRepository.Read(
                SettingsKeyNames.AnimationSettings, "PropertyFormLocation", null);
            if(responseValue != null) {
                this.PropertyWindowLayout.Location = Helper.Parse<Point>(
                    responseValue.ToString());
            }
            responseValue = SettingsRepository.Read(
                SettingsKeyNames.AnimationSettings, "PropertyFormSize", null);
            if(responseValue != null) {
                this.PropertyWindowLayout.FormSize = Helper.Parse<Size>(
                    responseValue.ToString());
            }
        }

        /// <summary>
        /// Disposes the designer's component container, which owns imageListToolbar, before the
        /// base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        public void SetTimeString(string simTime) {
            try {
                object[] parameters;

                // The array order has to match ThreadDelegate's parameters: the int selector comes
                // first and the text second.
                parameters = new object[2];
                // Invoke marshals the update onto the UI thread, so this can be called from
                // simulation threads. Exceptions are swallowed, for example when the handle is not
                // created yet or the form is disposed.
                ThreadDelegate d = new ThreadDelegate(UpdateStatusBar);
                // Panel selector for UpdateStatusBar: 1 is the time panel.
                parameters[0] = 1;
                parameters[1] = simTime;

                this.Invoke(d, parameters);
            }
            catch { }
        }

        public void SetStatusString(string status) {
            try {
                object[] parameters;

                parameters = new object[2];
                ThreadDelegate d = new ThreadDelegate(UpdateStatusBar);
                // Panel selector for UpdateStatusBar: 0 is the status panel.
                parameters[0] = 0;
                parameters[1] = status;

                // Control.Invoke is synchronous, so the calling thread waits until the status
                // panel has been updated on the UI thread.
                this.Invoke(d, parameters);
            }
            catch { }
        }

        private void LoadSettings() {

            // Read returns the default 600 when no interval has been stored yet.
            object res = SettingsRepository.Read("Animation", "SimulationUpdateInterval", 600);
            SimulationUpdateInterval = Convert.ToDouble(res);
            // A zero interval would stay zero under doubling and halving, so it falls back to 600
            // like a missing setting.
            if(SimulationUpdateInterval == 0) SimulationUpdateInterval = 600;


            // The defaults of 576 by 352 apply on first run, before any size has been saved.
            Int32 width = Convert.ToInt32(SettingsRepository.Read(
                    "Animation", "WindowWidth", 576));
            Int32 height = Convert.ToInt32(SettingsRepository.Read(
                    "Animation", "WindowHeight", 352));
            this.Size = new Size(width, height);
            SavedSize = this.Size;
            int x = Convert.ToInt32(SettingsRepository.Read(
                     "Animation", "WindowPosX", -1));
            int y = Convert.ToInt32(SettingsRepository.Read(
                     "Animation", "WindowPosY", -1));
            // A stored X of -1 means no position was ever saved, so the default placement is kept.
            // Y is not checked.
            if(x >= 0) {
                this.Location = new Point(x, y);
            }
            int windowState = -1;
            windowState = Convert.ToInt32(SettingsRepository.Read(
                "Animation", "WindowState", -1));
            // -1 is the "not saved" default. Any other number is cast straight to FormWindowState.
            if(windowState != -1) {
                FormWindowState state = (FormWindowState)windowState;
                this.WindowState = state;
            }
        }

        /// <summary>
        /// This is the entry point for state changes reported from outside. It goes through
        /// SetUIStateForModel, so the callback is never raised from here.
        /// </summary>
        public void UpdateUIStateForModel(Guid modelID, SimulationStateEnum state) {
            // Buttons follow only the model in the selected tab. Updates for other models are
            // dropped and picked up on tab change. A tab page whose Tag is null changes nothing.
            AnimationModelInfo animModelInfo = ShowMultipleSimulations
                ? (c1DockingTabMain.SelectedTab != null ? (AnimationModelInfo)c1DockingTabMain.SelectedTab.Tag : null)
                : (this.AnimationModels.Count > 0 ? this.AnimationModels[0] : null);

            if(animModelInfo != null) {
                // The Guid comparison ensures that a report for a model in a hidden tab cannot
                // change the buttons of the visible one.
                if(animModelInfo.ModelInfo.ModelData.ModelID.Equals(modelID)) {
                    SetUIStateForModel(animModelInfo.ModelInfo, state);
                }
            }
        }

        /// <summary>
        /// Maps a simulation state onto the Start and Start All buttons, then optionally notifies
        /// the callback. This is the only place where the button images, text and enabled flags
        /// change after the designer has set them.
        /// </summary>
        private void SetSimulateButtonStates(SimulationModelInfo modelInfo, SimulationStateEnum state, bool doCallback) {
            switch(state) {
                // Init only disables the buttons and keeps their current image and text, whereas
                // NotRunable also resets them to the start labels.
                case SimulationStateEnum.Init:
                    this.cStartSimulation.Enabled = false;
                    c1CommandStartAll.Enabled = false;
                    break;
                case SimulationStateEnum.NotRunable:
                    this.cStartSimulation.Enabled = false;
                    c1CommandStartAll.Enabled = false;
                    this.cStartSimulation.ImageIndex = 0;
                    this.clStartSimulation.Text = "Start simulation";
                    c1CommandStartAll.Image = MineSim.startmultiple;
                    c1CommandStartAll.Text = "Start All";
                    break;
                case SimulationStateEnum.Stopped:
                case SimulationStateEnum.Finished:
                case SimulationStateEnum.Paused:
                    this.cStartSimulation.Enabled = true;
                    c1CommandStartAll.Enabled = true;
                    this.cStartSimulation.ImageIndex = 0;
                    this.clStartSimulation.Text = "Start simulation";
                    c1CommandStartAll.Image = MineSim.startmultiple;
                    c1CommandStartAll.Text = "Start All";
                    break;
                // Running switches the start command to image index 1, and Start All to the pause
                // image and the text "Pause All". Both buttons stay enabled so that a click can
                // pause.
                case SimulationStateEnum.Running:
                    this.cStartSimulation.Enabled = true;
                    this.cStartSimulation.ImageIndex = 1;
                    this.clStartSimulation.Text = "Pause simulation";
                    c1CommandStartAll.Enabled = true;
                    c1CommandStartAll.Image = MineSim.pausemultiple;
                    c1CommandStartAll.Text = "Pause All";
                    break;
                // Any other state leaves the buttons unchanged, but the callback below still runs.
                default:
                    break;
            }
            // The callback receives doCallback = false, so a receiver that reports back through
            // this form does not start a loop.
            if(this.CallbackButton != null) {
                if(doCallback) {
                    CallbackButton(modelInfo, state, false);
                }
            }
        }

        /// <summary>
        /// Builds a DeveloperGUI for the model, restores its view, registers it with the manager,
        /// derives the animator interval and places the view in the panel or a new tab. It then
        /// docks toolbars for the first model only, starts the animator and attaches selection
        /// handlers.
        /// </summary>
        public void AddSimulationModel(
              SimulationModelInfo modelInfo, Guid simulationID, LayoutData simLayout,
              MovingObject[] vehicles, Dictionary<Guid, object> developerList) {

            // Without multiple-simulation mode only the first model is accepted. Later calls do
            // nothing.
            if(this.AnimationModels.Count == 0 || ShowMultipleSimulations) {
                AnimationModelInfo animationModelInfo = new AnimationModelInfo(
                    modelInfo, simulationID, simLayout);
                this.AnimationModels.Add(animationModelInfo);
                DeveloperGUI developerGUI = null;
                // The view runs in runtime display mode with development, property editing and
                // segment states turned off, so it only animates.
                developerGUI = new DeveloperGUI();

                developerGUI.Dock = System.Windows.Forms.DockStyle.Fill;
                developerGUI.SetDisplayMode(DeveloperGUI.DisplayLayoutMode.Runtime);
                // The layout must be a SceneGraph. Any other LayoutData subtype makes this cast
                // throw before the model is shown, although the entry has already been added to
                // AnimationModels.
                developerGUI.ModelContent = (SceneGraph)animationModelInfo.SimLayout;
                developerGUI.RunCommand(Instruction.Play);
                developerGUI.EnableDevelopment = false;
                developerGUI.EnableProperty = false;
                developerGUI.ShowSegmentStates = false;
                animationModelInfo.AnimationControl = developerGUI;

                // UserData key 101 holds the view settings bytes written by CloseModel and on form
                // closing.
                if(modelInfo.ModelData.UserData.ContainsKey(101)) {
                    // The stored value is cast straight to byte[], so a value of another type
                    // would throw here.
                    byte[] viewSettings =
                        (byte[])modelInfo.ModelData.UserData[101];
                    if(viewSettings != null) {
                        developerGUI.SetViewSettings(viewSettings);
                    }
                }

                // 300 is the starting animator interval. IncreaseSpeed also uses it as the ceiling
                // when it doubles an animator's interval.
                int timeout = 300;
                SimOperator op = developerGUI.Animator;
                // The 3D engine is registered with the manager before the animator is configured
                // and started.
                SimulationModelManager.Set3DEngine(modelInfo.ModelData.ModelID, op);
                // The animator interval starts at 300 and is halved while the simulation update
                // interval is below half of it, but it is not halved below 10. Integer division
                // applies. For an interval of 600 the loop does not run. For 100 it stops at 150.
                // For 20 it goes 300, 150, 75, 37.
                while(timeout > 10 &&
                    this.SimulationUpdateInterval < (timeout / 2)) {
                    timeout /= 2;
                }

                // A final halving follows, so the animator runs twice per derived step. The
                // results are 600 → 150, 100 → 75 and 20 → 18.
                timeout /= 2;
                // The animator interval is set before vehicles, the developer list and Start, as
                // the comment at the Start call requires.
                op.SetUpdateInterval(timeout);
                developerGUI.SetVehicles(vehicles);
                op.SetDeveloperList(developerList);
                // The manager receives the form-wide interval for this model ID. The speed
                // commands later update the same entry.
                SimulationModelManager.SetSimulationUpdateInterval(
                    modelInfo.ModelData.ModelID,
                    this.SimulationUpdateInterval);
                // Shows the current interval, for example "Sim.upd:600s" with the default.
                statusBarPanelSimUpdateInterval.Text =
                       string.Format("Sim.upd:{0}s", SimulationUpdateInterval);

                // The status bar is moved from the form into panelMain next to the single model's
                // view. It is removed from the form first so it has only one parent.
                if(ShowMultipleSimulations == false) {
                    this.Controls.Remove(statusBar1);
                    this.panelMain.Controls.AddRange(new Control[] { developerGUI,
                        statusBar1 });
                }
                else {
                    // One tab page per model. Its Tag holds the AnimationModelInfo that
                    // CurrentAnimationModel, UpdateUIStateForModel, CloseModel and the tab-change
                    // handler read back.
                    C1DockingTabPage page1 = new C1DockingTabPage();
                    page1.Text = animationModelInfo.ModelInfo.ModelName;
                    page1.Tag = animationModelInfo;
                    page1.Controls.Add(developerGUI);
                    this.c1DockingTabMain.TabPages.Add(page1);

                    // Tabs are only used in multiple-simulation mode, where the docking host fills
                    // the panel.
                    this.c1CommandDockMain.Dock = DockStyle.Fill;
                }

                // Toolbars are taken from the first model only. When the tab changes,
                // SelectedTabChanged swaps in the selected model's toolbars.
                if(this.AnimationModels.Count == 1) {
                    C1ToolBar[] toolbars =
                    developerGUI.GetToolBar();
                    // A null or empty toolbar array leaves the tools dock as the designer built
                    // it.
                    if((toolbars != null) && (toolbars.Length > 0)) {
                        for(int i = 0; i < toolbars.Length; i++) {
                            // Toolbars are matched by their Text. Only the display and show
                            // toolbars are docked, and the rest are hidden.
                            switch(toolbars[i].Text) {
                                case "Display Toolbar":
                                case "Show Toolbar":
                                    this.c1CommandDockTools.Controls.Add(toolbars[i]);
                                    break;
                                default:
                                    toolbars[i].Visible = false;
                                    break;
                            }
                        }
                    }
                }

                // The animator starts only after interval, vehicles and developer list are set.
                // Selection handlers are attached afterwards.
                op.Start();
                developerGUI.SectionSelected +=
                    new DeveloperGUI.NotifyDelegate(DeveloperGUI_sectionSelected);

                developerGUI.VehicleSelected +=
                    new DeveloperGUI.NotifyDelegate(animationControl_VehicleSelected);
            }
        }

        /// <summary>
        /// Sends a batch of simulation events to the matching model's animator. The array is copied
        /// into a new list first, so a null array makes the List constructor throw.
        /// </summary>
        public void UpdateAnimation(Guid modelID, SimEvent[] events) {

            // Events for a model ID not in the list are ignored. Only the first match is updated.
            for(int i = 0; i < AnimationModels.Count; i++) {
                if(this.AnimationModels[i].ModelInfo.ModelData.ModelID.Equals(modelID)) {
                    List<SimEvent> evts = new List<SimEvent>(events);
                    AnimationModels[i].AnimationControl.Animator.UpdateGraphics(evts);
                    break;
                }
            }
        }

        /// <summary>
        /// Saves the model's view settings, stops its animator, removes its tab, drops it from
        /// AnimationModels, detaches the selection handlers and disposes the page.
        /// </summary>
        public void CloseModel(SimulationModelInfo modelInfo) {
            AnimationModelInfo animModelInfo = null;

            // Only models shown as tab pages are found here.
            for(int i = 0; i < this.c1DockingTabMain.TabPages.Count; i++) {
                animModelInfo = (AnimationModelInfo)c1DockingTabMain.TabPages[i].Tag;
                if(animModelInfo.ModelInfo.ModelData.ModelID.Equals(modelInfo.ModelData.ModelID)) {
                    try {
                        // View settings are stored back under key 101 before the tab goes away. A
                        // failure here is ignored, so the model still closes.
                        byte[] settings = animModelInfo.AnimationControl.GetViewSettings();
                        if(modelInfo.ModelData.UserData.ContainsKey(101)) {
                            modelInfo.ModelData.UserData[101] = settings;
                        }
                        else {
                            modelInfo.ModelData.UserData.Add(101, settings);
                        }
                    }
                    catch { }
                    // The animator is stopped before the page and its view are removed and
                    // disposed.
                    animModelInfo.AnimationControl.Animator.Stop();
                    C1DockingTabPage page = c1DockingTabMain.TabPages[i];
                    c1DockingTabMain.TabPages.RemoveAt(i);
                    this.AnimationModels.Remove(animModelInfo);

                    // Removing a freshly created delegate works because delegates compare equal by
                    // target and method, so this detaches the handler that AddSimulationModel
                    // added.
                    animModelInfo.AnimationControl.SectionSelected -=
                    new DeveloperGUI.NotifyDelegate(DeveloperGUI_sectionSelected);
                    animModelInfo.AnimationControl.VehicleSelected -=
                    new DeveloperGUI.NotifyDelegate(animationControl_VehicleSelected);
                    // Disposing the page also disposes its child controls, including the model's
                    // DeveloperGUI.
                    page.Dispose();

                    break;
                }
            }
        }

        /// <summary>
        /// Called after every speed change, so the last interval becomes the next session's
        /// starting value.
        /// </summary>
        private void SaveSpeedSettings() {
            SettingsRepository.Write("Animation", "SimulationUpdateInterval", SimulationUpdateInterval);
        }

        /// <summary>
        /// Writes the window size, state and position. Any failure is swallowed so that closing the
        /// form is never blocked.
        /// </summary>
        private void SaveSettings() {
            try {
                SettingsRepository.Write("Animation",
                    "WindowWidth", this.Width);
                SettingsRepository.Write("Animation",
                    "WindowHeight", this.Height);
                FormWindowState state = FormWindowState.Normal;
                // A minimized window is saved as Normal, so the form never reopens minimized.
                if(this.WindowState != FormWindowState.Minimized) {
                    state = this.WindowState;
                }
                SettingsRepository.Write("Animation",
                    "WindowState", (Int32)state);
                // LoadSettings restores the position only when this X is zero or more, and any
                // other value keeps the default placement.
                SettingsRepository.Write("Animation",
                    "WindowPosX", this.Location.X);
                SettingsRepository.Write("Animation",
                    "WindowPosY", this.Location.Y);
            }
            catch(Exception) {
            }
        }

        private void IncreaseSpeed() {
            // Increasing speed doubles the simulation update interval. Each animator interval is
            // doubled only while it is below 300 and the new interval is more than twice it.
            // Example: an animator at 150 with an interval going 600 → 1200 moves to 300, and
            // after that it stays at 300.
            this.SimulationUpdateInterval=SimulationUpdateInterval * 2;
            SimOperator animator = null;

            // Each model's animator is checked separately, so models whose animators have drifted
            // apart keep different intervals.
            for(int i = 0; i < AnimationModels.Count; i++) {
                animator = AnimationModels[i].AnimationControl.Animator;
                // The local holds the animator's own interval in whole numbers, not the form's
                // double field that has a similar name.
                int simulationUpdateInterval = animator.GetUpdateInterval();
                if(simulationUpdateInterval < 300
                    && this.SimulationUpdateInterval >
                        (simulationUpdateInterval * 2)) {
                    animator.SetUpdateInterval(simulationUpdateInterval * 2);
                }
                // Every model receives the same new form-wide interval, whatever happens to its
                // animator.
                SimulationModelManager.SetSimulationUpdateInterval(
                    AnimationModels[i].ModelInfo.ModelData.ModelID,
                    this.SimulationUpdateInterval);
                // The panel text is set inside the loop, so with no models only the stored
                // interval changes and gets saved.
                statusBarPanelSimUpdateInterval.Text =
                    string.Format("Sim.upd:{0}s", SimulationUpdateInterval);
            }
            SaveSpeedSettings();
        }

        private void DecreaseSpeed() {
            // Decreasing speed halves the interval. An animator is halved only while it is above
            // 10 and the new interval is below half of it. Example: with the interval going 600 →
            // 300 and the animator at 150, the animator stays at 150 because 300 is not below 75.
            this.SimulationUpdateInterval=SimulationUpdateInterval / 2;
            SimOperator animator = null;
            for(int i = 0; i < AnimationModels.Count; i++) {
                animator = AnimationModels[i].AnimationControl.Animator;
                // As in IncreaseSpeed, this local is the animator's integer interval, and halving
                // it uses integer division, so 75 becomes 37.
                int simulationUpdateInterval = animator.GetUpdateInterval();
                if(simulationUpdateInterval > 10
                    && this.SimulationUpdateInterval <
                        (simulationUpdateInterval / 2)) {
                    animator.SetUpdateInterval(simulationUpdateInterval / 2);
                }
                // The form's interval is a double and is not rounded, so repeated halving goes 75,
                // 37.5, 18.75, and those values reach the manager and the status text.
                SimulationModelManager.SetSimulationUpdateInterval(
                AnimationModels[i].ModelInfo.ModelData.ModelID,
                    this.SimulationUpdateInterval);
                statusBarPanelSimUpdateInterval.Text =
                    string.Format("Sim.upd:{0}s", SimulationUpdateInterval);
            }
            SaveSpeedSettings();
        }

        /// <summary>
        /// 0 sets the status panel and 1 sets the time panel. Any other value is ignored.
        /// </summary>
        private void UpdateStatusBar(int value1, string text) {
            switch(value1) {
                case 0:
                    statusBarPanelStatus.Text = text;
                    break;
                case 1:
                    statusBarPanelTime.Text = text;
                    break;
            }
        }

        private void ShowProperties(object obj) {
            // The window is created lazily and set back to null when it closes. Each reopen
            // therefore starts from the last saved layout.
            if(this.PropertyWindow == null) {
                this.PropertyWindow = new PropertiesForm(this.PropertyWindowLayout);
                PropertyWindow.FormClosing +=
                    new FormClosingEventHandler(PropertyWindow_FormClosing);
                // The window only displays the properties, and ReadOnly keeps them from being
                // edited.
                PropertyWindow.ReadOnly = true;
                ColorTextEditor editor = new ColorTextEditor();

                this.PropertyWindow.Show();
            }
            else {
                // A window hidden by HideProperties is shown again rather than created anew, so it
                // keeps its current position.
                if(PropertyWindow.Visible == false) {
                    this.PropertyWindow.Show();
                }
            }
            // Each call replaces whatever object the window showed before.
            this.PropertyWindow.ShowProperties(obj);
        }

        private void ShowLayerDialog() {
        }

        /// <summary>
        /// Runs when the properties window closes, whether the user closed it or the code called
        /// Close.
        /// </summary>
        private void PropertyWindow_FormClosing(object sender, FormClosingEventArgs e) {
            FormPropertiesLayout layout = PropertyWindow.FormLayout;
            // Layout is written to settings only when it differs from the layout loaded or last
            // saved.
            if(layout.IsEqual(this.PropertyWindowLayout) == false) {
                this.PropertyWindowLayout = layout;
                SettingsRepository.Write(SettingsKeyNames.AnimationSettings, "PropertyFormLocation", this.PropertyWindowLayout.Location);
                SettingsRepository.Write(SettingsKeyNames.AnimationSettings, "PropertyFormSize", this.PropertyWindowLayout.FormSize);
            }
            this.PropertyWindow = null;
        }

        /// <summary>
        /// Only hides the window, so no layout is saved and the same instance is reused by the next
        /// ShowProperties.
        /// </summary>
        private void HideProperties() {
            if(this.PropertyWindow != null && this.PropertyWindow.Visible) {
                this.PropertyWindow.Hide();
            }
        }

        /// <summary>
        /// Sends the instruction to every model's view. The toolbar toggles in OnCommand affect
        /// only the current model.
        /// </summary>
        private void RunCommand(Instruction command) {
            for(int i = 0; i < this.AnimationModels.Count; i++)
                AnimationModels[i].AnimationControl.RunCommand(command);
        }

        /// <summary>
        /// The state came from outside, so no callback is raised.
        /// </summary>
        private void SetUIStateForModel(SimulationModelInfo modelInfo, SimulationStateEnum state) {
            SetSimulateButtonStates(modelInfo, state, false);
        }

        /// <summary>
        /// Builds a new list on each read, so changing the returned list does not add or remove
        /// models in the form.
        /// </summary>
        public List<SimulationModelInfo> SimulationModels {
            get {
                List<SimulationModelInfo> models = new List<SimulationModelInfo>();
                for(int i = 0; i < this.AnimationModels.Count; i++) {
                    models.Add(this.AnimationModels[i].ModelInfo);
                }
                return models;
            }
        }

        /// <summary>
        /// The number of models currently held. In single mode this is 0 or 1.
        /// </summary>
        public int ModelCount {
            get {
                return this.AnimationModels.Count;
            }
        }

        /// <summary>
        /// Multiple mode uses the selected tab's model. Single mode uses the only model and throws
        /// if none was added.
        /// </summary>
        private AnimationModelInfo CurrentAnimationModel {
            get {
                if(ShowMultipleSimulations) {
                    return (AnimationModelInfo)c1DockingTabMain.SelectedTab.Tag;
                }
                else {
                    return this.AnimationModels[0];
                }

            }
        }

        /// <summary>
        /// Running simulations have their animator stopped and their update interval set to -1. Any
        /// other state is stopped through the manager.
        /// </summary>
        private void AnimationForm_Closing(object sender, CancelEventArgs e) {
            SimulationStateEnum state;

            byte[] settings = null;
            for(int i = 0; i < this.AnimationModels.Count; i++) {
                try {
                    state = SimulationModelManager.GetSimulationState(
                        AnimationModels[i].ModelInfo.ModelData.ModelID);
                    // The state is written to the console for every model that is being closed.
                    Console.WriteLine("State:" + state.ToString());
                    SimOperator animator;
                    switch(state) {
                        case SimulationStateEnum.Running:
                            animator = AnimationModels[i].AnimationControl.Animator;
                            animator.Stop();
                            // A running simulation is not stopped through the manager. Its
                            // animator is stopped, and the manager is given -1 as the update
                            // interval.
                            SimulationModelManager.SetSimulationUpdateInterval(
                                AnimationModels[i].ModelInfo.ModelData.ModelID, -1);
                            break;

                        default:
                            // The stop call uses the simulation ID that was stored when the model
                            // was added.
                            SimulationModelManager.StopSimulation(
                                AnimationModels[i].ModelInfo.ModelData.ModelID,
                                    AnimationModels[i].SimulationID);
                            break;
                    }


                    // View settings are saved per model before the model is dropped from the list.
                    settings = AnimationModels[i].AnimationControl.GetViewSettings();

                    if(AnimationModels[i].ModelInfo.ModelData.UserData.ContainsKey(101)) {
                        AnimationModels[i].ModelInfo.ModelData.UserData[101] = settings;
                    }
                    else {
                        AnimationModels[i].ModelInfo.ModelData.UserData.Add(101, settings);
                    }

                    // i-- keeps the index on the element that moved into this slot. If a step
                    // throws, that model stays in the list and the loop moves on.
                    this.AnimationModels.RemoveAt(i--);
                }
                catch(Exception) { }
            }
            // The properties window is closed here so that its closing handler can still save its
            // layout before the form goes away.
            if(PropertyWindow != null) {
                PropertyWindow.Close();
            }
            // Window geometry is saved even when stopping a model failed.
            this.SaveSettings();
        }

        private void AnimationForm_KeyDown(object sender, KeyEventArgs e) {
            // KeyPreview is set, so the form sees keys before the animation control. Handled keeps
            // them from reaching it.
            switch(e.KeyCode) {
                case Keys.L:
                    // Only L requires a modifier (Ctrl without Alt). The other keys act with any
                    // modifiers.
                    if(e.Control && e.Alt == false) {
                        ShowLayerDialog();
                        e.Handled = true;
                    }
                    break;
                // S stops the animation in every model's view through RunCommand, not the
                // simulation in the manager.
                case Keys.S:
                    RunCommand(Instruction.Stop);
                    e.Handled = true;
                    break;
                case Keys.R:
                    RunCommand(Instruction.ResetView);
                    e.Handled = true;
                    break;
                case Keys.T:
                    RunCommand(Instruction.TopView);
                    e.Handled = true;
                    break;
                case Keys.P:
                    RunCommand(Instruction.Run2Dto3DView);
                    e.Handled = true;
                    break;
                case Keys.W:
                   
                    // W sets a white background on every model, but it leaves the background
                    // toggle's Checked state unchanged.
                    this.RunCommand( Instruction.ChangeBackgroundToWhite);
                    e.Handled = true;
                    break;
                // Keys.Add and Keys.Subtract are the numeric keypad keys, so the plus and minus
                // keys on the main keyboard do nothing here.
                case Keys.Add:
                    IncreaseSpeed();
                    e.Handled = true;
                    break;
                case Keys.Subtract:
                    DecreaseSpeed();
                    e.Handled = true;
                    break;
                case Keys.Z:
                    RunCommand(Instruction.ViewPaths);
                    e.Handled = true;
                    break;
                case Keys.G:
                    // G is consumed without any action.
                    e.Handled = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Toggles only the model shown in the current tab, or the single model, between running
        /// and paused. Its state is read from the manager rather than from the buttons.
        /// </summary>
        private void cStartSimulation_Click(object sender, C1.Win.C1Command.ClickEventArgs e) {
            SimulationStateEnum state = SimulationStateEnum.Stopped;

            SimulationModelInfo activeModel = CurrentAnimationModel.ModelInfo;

            state = SimulationModelManager.GetSimulationState(activeModel.ModelData.ModelID);
            // Finished, Init and NotRunable do nothing here.
            switch(state) {
                case SimulationStateEnum.Paused:
                case SimulationStateEnum.Stopped:
                    // Here the second argument is false, while Start All passes true for the same
                    // call.
                    SimulationModelManager.StartSimulation(activeModel.ModelData.ModelID, false);
                    // A user click, so the change is passed on through the callback.
                    SetSimulateButtonStates(activeModel, SimulationStateEnum.Running, true);
                    break;
                case SimulationStateEnum.Running:
                    // The button is switched to Paused right after the call, without reading the
                    // state back from the manager.
                    SimulationModelManager.PauseSimulation(activeModel.ModelData.ModelID, false);
                    SetSimulateButtonStates(activeModel, SimulationStateEnum.Paused, true);
                    break;
            }
        }

        /// <summary>
        /// Starts or pauses every model, depending on the state of the model currently shown.
        /// </summary>
        private void c1CommandStartAll_Click(object sender, C1.Win.C1Command.ClickEventArgs e) {
            int i;
            SimulationStateEnum state;
            Logger.InfoFormat("Starting all simulations. #:{0}", this.AnimationModels.Count);
            // The whole toggle is decided by the selected model's state, not by the other models.
            state = SimulationModelManager.GetSimulationState(CurrentAnimationModel.ModelInfo.ModelData.ModelID);
            switch(state) {
                case SimulationStateEnum.Finished:
                    MessageBox.Show("Current model is stopped or finished. Start cannot be done on that model. Switch models to a model which hasn't finished or isn't stopped and try again!",
                    "Start failure", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                case SimulationStateEnum.Paused:
                case SimulationStateEnum.Stopped:
                    // Both buttons are disabled before anything starts.
                    this.c1CommandStartAll.Enabled = this.cStartSimulation.Enabled = false;
                    // Models are started only with the Academic or Evaluation feature.
                    if(CodeSupport.CodeUtil.HasFeature(CodeSupport.Feature.FeatureEnum.Academic) || CodeSupport.CodeUtil.HasFeature(CodeSupport.Feature.FeatureEnum.Evaluation)) {
                        // Without either feature this loop is skipped, and both buttons stay
                        // disabled until a later state update enables them again.
                        for(i = 0; i < AnimationModels.Count; i++) {
                            try {
                                state = SimulationModelManager.GetSimulationState(AnimationModels[i].ModelInfo.ModelData.ModelID);
                                // Each model is started only from Stopped, Finished or Paused. A
                                // failure for one model does not stop the others.
                                if(state == SimulationStateEnum.Stopped ||
                                    state == SimulationStateEnum.Finished ||
                                    state == SimulationStateEnum.Paused) {
                                    SimulationModelManager.StartSimulation(
                                        AnimationModels[i].ModelInfo.ModelData.ModelID, true);
                                }
                            }
                            catch(Exception) {
                            }
                            // This runs even when starting the model threw, so the current model's
                            // buttons show Running either way.
                            if(AnimationModels[i].ModelInfo.ModelData.ModelID.Equals(
                                CurrentAnimationModel.ModelInfo.ModelData.ModelID)) {
                                SetUIStateForModel(CurrentAnimationModel.ModelInfo,
                                    SimulationStateEnum.Running);
                            }
                        }
                    }
                    break;
                case SimulationStateEnum.Running:
                    // The buttons are switched to Paused once, on the first running model found.
                    // Every running model is paused.
                    bool setUIState = false;
                    for(i = 0; i < AnimationModels.Count; i++) {
                        state = SimulationModelManager.GetSimulationState(AnimationModels[i].ModelInfo.ModelData.ModelID);
                        if(state == SimulationStateEnum.Running) {
                            if(setUIState == false) {
                                setUIState = true;
                                SetUIStateForModel(AnimationModels[i].ModelInfo, SimulationStateEnum.Paused);
                            }
                            SimulationModelManager.PauseSimulation(AnimationModels[i].ModelInfo.ModelData.ModelID, true);
                        }
                    }
                    break;
            }
        }

        private void OnCommand(object sender, ClickEventArgs e) {
            // All toolbar commands share this handler and are told apart by the link that raised
            // them.
            if(e.CallerLink == clIncreaseSpeed) {
                this.IncreaseSpeed();
            }
            else if(e.CallerLink == clDecreaseSpeed) {
                this.DecreaseSpeed();
            }
            else if(e.CallerLink == this.clShowHideLocations) {
                // Checked is flipped by CheckAutoToggle on each click. It starts as true.
                bool show = clShowHideLocations.Command.Checked;
                // A null location list leaves everything as it is and skips the refresh.
                List<LocationData> locations = CurrentAnimationModel.SimLayout.GetLocations();
                if(locations != null) {
                    for(int i = 0; i < locations.Count; i++) {
                        // Both flags are set, so the user's choice is kept along with the current
                        // visibility. This affects the current model only.
                        locations[i].Visible = show;
                        locations[i].VisibleByUser = show;
                    }
                    CurrentAnimationModel.AnimationControl.Refresh();
                }
            }
            else if(e.CallerLink == this.clBackgroundColor) {
                // Checked true selects a black background and false selects white. Each click
                // flips the state through CheckAutoToggle.
                bool black = clBackgroundColor.Command.Checked;
                if(black) {
                    CurrentAnimationModel.AnimationControl.RunCommand(Instruction.ChangeColourToBlack);
                }
                else {
                    CurrentAnimationModel.AnimationControl.RunCommand(Instruction.ChangeBackgroundToWhite);
                }
            }
        }

        private void DeveloperGUI_sectionSelected(SceneEvent action) {
            // Guard against re-entry, because showing or closing the property window can raise
            // selection events again.
            if(!MeSendingEvent) {
                MeSendingEvent = true;
                // Subject is cast to SectionData before the selection count is checked, so a
                // selection event whose subject is not a section throws here.
                SectionData obj = (SectionData)action.Subject;
                SceneGraph graph = (SceneGraph)CurrentAnimationModel.SimLayout;
                // Properties are shown only for a single selected section. Any other selection
                // count closes the window.
                if(graph.GetSelection().SectionCount == 1) {
                    ShowProperties(obj);
                }
                else {
                    // Closing the window also runs PropertyWindow_FormClosing, which saves a
                    // changed layout and nulls the field as well.
                    if(PropertyWindow != null) {
                        PropertyWindow.Close();
                        PropertyWindow = null;
                    }
                }
                MeSendingEvent = false;
            }
        }

        private void DeveloperGUI_sectionUnselected(SceneEvent action) {
        }

        /// <summary>
        /// Shows the properties of a selected location directly, without the selection count check
        /// used for sections.
        /// </summary>
        private void DeveloperGUI_objectSelected(SceneEvent action) {
            LocationData obj = (LocationData)action.Subject;
            ShowProperties(obj);
        }

        private void DeveloperGUI_objectUnselected(SceneEvent action) {
        }


        /// <summary>
        /// Hides rather than closes the window, so its layout is saved only when it is actually
        /// closed.
        /// </summary>
        private void DeveloperGUI_selectionCleared(SceneEvent action) {
            HideProperties();
        }

        /// <summary>
        /// Closing the window here also runs its own closing handler, which saves its layout if it
        /// was changed.
        /// </summary>
        private void AnimationForm_FormClosing(object sender, FormClosingEventArgs e) {
            if(PropertyWindow != null) {
                PropertyWindow.Close();
                PropertyWindow = null;
            }
        }

        /// <summary>
        /// The size read in LoadSettings is applied again here, as described at the SavedSize
        /// field.
        /// </summary>
        private void AnimationForm_Load(object sender, EventArgs e) {
            this.Size = SavedSize;
            if(ShowMultipleSimulations == false) {
                // Single mode has no tabs and a single model, so the tab host and Start All are
                // removed.
                this.panelMain.Controls.Remove(this.c1CommandDockMain);
                this.c1CommandStartAll.Visible = false;
            }
            else {
                // The designer's placeholder page is removed, so only model pages remain.
                this.c1DockingTabMain.TabPages.Remove(c1DockingTabPage1);
                // The tab host is sized to the panel. The resize handler keeps it there by docking
                // its parent to fill.
                this.c1DockingTabMain.Size = this.panelMain.Size;

            }
        }

        private void cLayer_Click(object sender, ClickEventArgs e) {
            MessageBox.Show("This is not implemented yet");
        }

        private void AnimationForm_Resize(object sender, EventArgs e) {
            // Re-applied on each resize to keep the tab host filling the panel.
            this.c1CommandDockMain.Dock = DockStyle.Fill;
        }

        private void c1DockingTabMain_SelectedTabChanged(object sender, EventArgs e) {
            // SelectedTab is null when no tab is selected, for example after the last model is
            // closed. In that case nothing changes.
            if(c1DockingTabMain.SelectedTab != null) {
                AnimationModelInfo animModelInfo =
                (AnimationModelInfo)c1DockingTabMain.SelectedTab.Tag;

                if(animModelInfo != null) {
                    // The new model's toolbars are fetched first and added only after the previous
                    // model's toolbars have been removed.
                    C1ToolBar[] control = animModelInfo.AnimationControl.GetToolBar();

                    List<Control> controlsToRemove = new List<Control>();
                    // Every child of the tools dock is cast to C1ToolBar. The form's own two
                    // toolbars are kept and the rest belong to the previous model.
                    foreach(C1ToolBar c in this.c1CommandDockTools.Controls) {
                        if(!ReferenceEquals(c, this.c1ToolBar1) &&
                            !ReferenceEquals(c, this.c1ToolBarAnimationControls)) {
                            controlsToRemove.Add(c);
                        }
                    }
                    // Removal happens after the loop, because removing during the enumeration
                    // would change the collection being enumerated.
                    if(controlsToRemove.Count > 0) {
                        for(int i = 0; i < controlsToRemove.Count; i++) {
                            this.c1CommandDockTools.Controls.Remove(controlsToRemove[i]);
                        }
                    }
                    // Lays out the dock again after the removals, so that the toolbars added next
                    // are positioned from a clean state.
                    this.c1CommandDockTools.PerformLayout();

                    if((control != null) && (control.Length > 0)) {
                        for(int i = 0; i < control.Length; i++) {
                            switch(control[i].Text) {
                                case "Display Toolbar":
                                case "Show Toolbar":
                                    this.c1CommandDockTools.Controls.Add(control[i]);
                                    break;
                                default:
                                    control[i].Visible = false;
                                    break;
                            }
                        }
                    }

                    // Buttons are refreshed from the newly selected model's actual state.
                    UpdateUIStateForModel(animModelInfo.ModelInfo.ModelData.ModelID,
                    SimulationModelManager.GetSimulationState(animModelInfo.ModelInfo.ModelData.ModelID));
                }
                // The property window shows an object from the previous model, so it is closed.
                if(PropertyWindow != null) {
                    PropertyWindow.Close();
                    PropertyWindow = null;
                }
            }
        }

        /// <summary>
        /// A selected vehicle's name is only written to the console. No properties are shown for
        /// vehicles.
        /// </summary>
        private void animationControl_VehicleSelected(SceneEvent action) {
            Console.WriteLine(((MovingObject)action.Subject).Name);
        }
        /// <summary>
        /// Builds the status bar with its time, status and interval panels, plus the tools dock at
        /// the bottom holding the start and speed toolbar and the object toolbar. The start, speed,
        /// location, background, start-all and layer commands are wired to their click handlers,
        /// with speed, locations and background all sent to OnCommand. KeyPreview is turned on, and
        /// the form's Closing, FormClosing, Load, KeyDown and Resize handlers are attached, along
        /// with the tab host's SelectedTabChanged.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( AnimationForm ) );
            this.statusBar1 = new System.Windows.Forms.StatusBar();
            this.statusBarPanelTime = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelStatus = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelSimUpdateInterval = new System.Windows.Forms.StatusBarPanel();
            this.c1ToolBarAnimationControls = new C1.Win.C1Command.C1ToolBar();
            this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
            this.cStartSimulation = new C1.Win.C1Command.C1Command();
            this.cIncreaseSpeed = new C1.Win.C1Command.C1Command();
            this.cDecreaseSpeed = new C1.Win.C1Command.C1Command();
            this.cShowHideLocations = new C1.Win.C1Command.C1Command();
            this.cBackgroundColor = new C1.Win.C1Command.C1Command();
            this.c1CommandStartAll = new C1.Win.C1Command.C1Command();
            this.imageListToolbar = new System.Windows.Forms.ImageList( this.components );
            this.c1CommandLinkStartAll = new C1.Win.C1Command.C1CommandLink();
            this.clStartSimulation = new C1.Win.C1Command.C1CommandLink();
            this.clIncreaseSpeed = new C1.Win.C1Command.C1CommandLink();
            this.clDecreaseSpeed = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandDockTools = new C1.Win.C1Command.C1CommandDock();
            this.c1ToolBar1 = new C1.Win.C1Command.C1ToolBar();
            this.clShowHideLocations = new C1.Win.C1Command.C1CommandLink();
            this.clBackgroundColor = new C1.Win.C1Command.C1CommandLink();
            this.c1DockingTabMain = new C1.Win.C1Command.C1DockingTab();
            this.c1DockingTabPage1 = new C1.Win.C1Command.C1DockingTabPage();
            this.panelMain = new System.Windows.Forms.Panel();
            this.c1CommandDockMain = new C1.Win.C1Command.C1CommandDock();
            this.clLayers = new C1.Win.C1Command.C1CommandLink();
            this.cLayer = new C1.Win.C1Command.C1Command();
            ( (System.ComponentModel.ISupportInitialize)( this.statusBarPanelTime ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.statusBarPanelStatus ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.statusBarPanelSimUpdateInterval ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.c1CommandHolder1 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.c1CommandDockTools ) ).BeginInit();
            this.c1CommandDockTools.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.c1DockingTabMain ) ).BeginInit();
            this.c1DockingTabMain.SuspendLayout();
            this.panelMain.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.c1CommandDockMain ) ).BeginInit();
            this.c1CommandDockMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusBar1
            // 
            this.statusBar1.Location = new System.Drawing.Point( 0, 296 );
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Panels.AddRange( new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanelTime,
            this.statusBarPanelStatus,
            this.statusBarPanelSimUpdateInterval} );
            this.statusBar1.ShowPanels = true;
            this.statusBar1.Size = new System.Drawing.Size( 568, 22 );
            this.statusBar1.TabIndex = 0;
            // 
            // statusBarPanelTime
            // 
            this.statusBarPanelTime.Name = "statusBarPanelTime";
            this.statusBarPanelTime.Text = "Time:";
            this.statusBarPanelTime.Width = 120;
            // 
            // statusBarPanelStatus
            // 
            this.statusBarPanelStatus.Name = "statusBarPanelStatus";
            this.statusBarPanelStatus.Text = "Status";
            // 
            // statusBarPanelSimUpdateInterval
            // 
            this.statusBarPanelSimUpdateInterval.Name = "statusBarPanelSimUpdateInterval";
            // 
            // c1ToolBarAnimationControls
            // 
            ( (System.Windows.Forms.Control)( this.c1ToolBarAnimationControls ) ).AccessibleName = "Tool Bar";
            this.c1ToolBarAnimationControls.CommandHolder = this.c1CommandHolder1;
            this.c1ToolBarAnimationControls.CommandLinks.AddRange( new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLinkStartAll,
            this.clStartSimulation,
            this.clIncreaseSpeed,
            this.clDecreaseSpeed} );
            this.c1ToolBarAnimationControls.CustomizeOptions = ( (C1.Win.C1Command.CustomizeOptionsFlags)( ( ( C1.Win.C1Command.CustomizeOptionsFlags.AllowQuickCustomize | C1.Win.C1Command.CustomizeOptionsFlags.AllowReset )
                        | C1.Win.C1Command.CustomizeOptionsFlags.AllowCustomize ) ) );
            ( (System.Windows.Forms.Control)( this.c1ToolBarAnimationControls ) ).Location = new System.Drawing.Point( 1, 0 );
            ( (System.Windows.Forms.Control)( this.c1ToolBarAnimationControls ) ).Name = "c1ToolBarAnimationControls";
            ( (System.Windows.Forms.Control)( this.c1ToolBarAnimationControls ) ).Size = new System.Drawing.Size( 101, 24 );
            ( (System.Windows.Forms.Control)( this.c1ToolBarAnimationControls ) ).Text = "c1ToolBar1";
            this.c1ToolBarAnimationControls.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Red;
            // 
            // c1CommandHolder1
            // 
            this.c1CommandHolder1.Commands.Add( this.cStartSimulation );
            this.c1CommandHolder1.Commands.Add( this.cIncreaseSpeed );
            this.c1CommandHolder1.Commands.Add( this.cDecreaseSpeed );
            this.c1CommandHolder1.Commands.Add( this.cShowHideLocations );
            this.c1CommandHolder1.Commands.Add( this.cBackgroundColor );
            this.c1CommandHolder1.Commands.Add( this.c1CommandStartAll );
            this.c1CommandHolder1.Commands.Add( this.cLayer );
            this.c1CommandHolder1.ImageList = this.imageListToolbar;
            this.c1CommandHolder1.Owner = this;
            // 
            // cStartSimulation
            // 
            this.cStartSimulation.ImageIndex = 0;
            this.cStartSimulation.Name = "cStartSimulation";
            this.cStartSimulation.ShortcutText = "";
            this.cStartSimulation.Text = "Start";
            this.cStartSimulation.Click += new C1.Win.C1Command.ClickEventHandler( this.cStartSimulation_Click );
            // 
            // cIncreaseSpeed
            // 
            this.cIncreaseSpeed.ImageIndex = 2;
            this.cIncreaseSpeed.Name = "cIncreaseSpeed";
            this.cIncreaseSpeed.ShortcutText = "";
            this.cIncreaseSpeed.Text = "Increase speed (+)";
            this.cIncreaseSpeed.Click += new C1.Win.C1Command.ClickEventHandler( this.OnCommand );
            // 
            // cDecreaseSpeed
            // 
            this.cDecreaseSpeed.ImageIndex = 3;
            this.cDecreaseSpeed.Name = "cDecreaseSpeed";
            this.cDecreaseSpeed.ShortcutText = "";
            this.cDecreaseSpeed.Text = "Decrease speed (-)";
            this.cDecreaseSpeed.Click += new C1.Win.C1Command.ClickEventHandler( this.OnCommand );
            // 
            // cShowHideLocations
            // 
            this.cShowHideLocations.CheckAutoToggle = true;
            this.cShowHideLocations.Checked = true;
            this.cShowHideLocations.Icon = ( (System.Drawing.Icon)( resources.GetObject( "cShowHideLocations.Icon" ) ) );
            this.cShowHideLocations.Name = "cShowHideLocations";
            this.cShowHideLocations.ShortcutText = "";
            this.cShowHideLocations.Text = "Show/hide locations";
            this.cShowHideLocations.Click += new C1.Win.C1Command.ClickEventHandler( this.OnCommand );
            // 
            // cBackgroundColor
            // 
            this.cBackgroundColor.CheckAutoToggle = true;
            this.cBackgroundColor.Icon = ( (System.Drawing.Icon)( resources.GetObject( "cBackgroundColor.Icon" ) ) );
            this.cBackgroundColor.Name = "cBackgroundColor";
            this.cBackgroundColor.ShortcutText = "";
            this.cBackgroundColor.Text = "Black/white background";
            this.cBackgroundColor.Click += new C1.Win.C1Command.ClickEventHandler( this.OnCommand );
            // 
            // c1CommandStartAll
            // 
            this.c1CommandStartAll.Image = global::MineSimulator.MineSim.startmultiple;
            this.c1CommandStartAll.Name = "c1CommandStartAll";
            this.c1CommandStartAll.ShortcutText = "";
            this.c1CommandStartAll.Text = "Start All";
            this.c1CommandStartAll.Click += new C1.Win.C1Command.ClickEventHandler( this.c1CommandStartAll_Click );
            // 
            // imageListToolbar
            // 
            this.imageListToolbar.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "imageListToolbar.ImageStream" ) ) );
            this.imageListToolbar.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListToolbar.Images.SetKeyName( 0, "" );
            this.imageListToolbar.Images.SetKeyName( 1, "" );
            this.imageListToolbar.Images.SetKeyName( 2, "" );
            this.imageListToolbar.Images.SetKeyName( 3, "" );
            // 
            // c1CommandLinkStartAll
            // 
            this.c1CommandLinkStartAll.Command = this.c1CommandStartAll;
            // 
            // clStartSimulation
            // 
            this.clStartSimulation.Command = this.cStartSimulation;
            this.clStartSimulation.SortOrder = 1;
            // 
            // clIncreaseSpeed
            // 
            this.clIncreaseSpeed.Command = this.cIncreaseSpeed;
            this.clIncreaseSpeed.SortOrder = 2;
            // 
            // clDecreaseSpeed
            // 
            this.clDecreaseSpeed.Command = this.cDecreaseSpeed;
            this.clDecreaseSpeed.SortOrder = 3;
            // 
            // c1CommandDockTools
            // 
            this.c1CommandDockTools.Controls.Add( this.c1ToolBar1 );
            this.c1CommandDockTools.Controls.Add( this.c1ToolBarAnimationControls );
            this.c1CommandDockTools.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.c1CommandDockTools.Id = 1;
            this.c1CommandDockTools.Location = new System.Drawing.Point( 0, 272 );
            this.c1CommandDockTools.Name = "c1CommandDockTools";
            this.c1CommandDockTools.Size = new System.Drawing.Size( 568, 24 );
            // 
            // c1ToolBar1
            // 
            ( (System.Windows.Forms.Control)( this.c1ToolBar1 ) ).AccessibleName = "Tool Bar";
            this.c1ToolBar1.CommandHolder = null;
            this.c1ToolBar1.CommandLinks.AddRange( new C1.Win.C1Command.C1CommandLink[] {
            this.clShowHideLocations,
            this.clBackgroundColor,
            this.clLayers} );
            this.c1ToolBar1.CustomizeOptions = ( (C1.Win.C1Command.CustomizeOptionsFlags)( ( ( C1.Win.C1Command.CustomizeOptionsFlags.AllowQuickCustomize | C1.Win.C1Command.CustomizeOptionsFlags.AllowReset )
                        | C1.Win.C1Command.CustomizeOptionsFlags.AllowCustomize ) ) );
            ( (System.Windows.Forms.Control)( this.c1ToolBar1 ) ).Location = new System.Drawing.Point( 127, 0 );
            ( (System.Windows.Forms.Control)( this.c1ToolBar1 ) ).Name = "c1ToolBar1";
            ( (System.Windows.Forms.Control)( this.c1ToolBar1 ) ).Size = new System.Drawing.Size( 77, 24 );
            ( (System.Windows.Forms.Control)( this.c1ToolBar1 ) ).Text = "c1ToolBarObjectControls";
            this.c1ToolBar1.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Red;
            // 
            // clShowHideLocations
            // 
            this.clShowHideLocations.Command = this.cShowHideLocations;
            // 
            // clBackgroundColor
            // 
            this.clBackgroundColor.Command = this.cBackgroundColor;
            // 
            // c1DockingTabMain
            // 
            ( (System.Windows.Forms.Control)( this.c1DockingTabMain ) ).Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.c1DockingTabMain.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.c1DockingTabMain.CanAutoHide = true;
            this.c1DockingTabMain.CanCloseTabs = true;
            this.c1DockingTabMain.CanMoveTabs = true;
            this.c1DockingTabMain.Controls.Add( this.c1DockingTabPage1 );
            ( (System.Windows.Forms.Control)( this.c1DockingTabMain ) ).Location = new System.Drawing.Point( 0, 0 );
            ( (System.Windows.Forms.Control)( this.c1DockingTabMain ) ).Name = "c1DockingTabMain";
            this.c1DockingTabMain.ShowCaption = true;
            ( (System.Windows.Forms.Control)( this.c1DockingTabMain ) ).Size = new System.Drawing.Size( 568, 568 );
            this.c1DockingTabMain.TabIndex = 0;
            this.c1DockingTabMain.TabSizeMode = C1.Win.C1Command.TabSizeModeEnum.Normal;
            this.c1DockingTabMain.TabsSpacing = -1;
            this.c1DockingTabMain.TabStyle = C1.Win.C1Command.TabStyleEnum.Office2007;
            this.c1DockingTabMain.VisualStyle = C1.Win.C1Command.VisualStyle.Office2007Blue;
            this.c1DockingTabMain.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2007Blue;
            this.c1DockingTabMain.SelectedTabChanged += new System.EventHandler( this.c1DockingTabMain_SelectedTabChanged );
            // 
            // c1DockingTabPage1
            // 
            this.c1DockingTabPage1.CaptionVisible = true;
            ( (System.Windows.Forms.Control)( this.c1DockingTabPage1 ) ).Location = new System.Drawing.Point( 0, 24 );
            ( (System.Windows.Forms.Control)( this.c1DockingTabPage1 ) ).Name = "c1DockingTabPage1";
            ( (System.Windows.Forms.Control)( this.c1DockingTabPage1 ) ).Size = new System.Drawing.Size( 568, 544 );
            this.c1DockingTabPage1.TabIndex = 0;
            this.c1DockingTabPage1.Text = "Page1";
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add( this.c1CommandDockMain );
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point( 0, 0 );
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size( 568, 272 );
            this.panelMain.TabIndex = 0;
            // 
            // c1CommandDockMain
            // 
            ( (System.Windows.Forms.Control)( this.c1CommandDockMain ) ).Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            ( (System.Windows.Forms.Control)( this.c1CommandDockMain ) ).Controls.Add( this.c1DockingTabMain );
            this.c1CommandDockMain.Dock = System.Windows.Forms.DockStyle.None;
            this.c1CommandDockMain.Id = 4;
            ( (System.Windows.Forms.Control)( this.c1CommandDockMain ) ).Location = new System.Drawing.Point( 0, 0 );
            ( (System.Windows.Forms.Control)( this.c1CommandDockMain ) ).Name = "c1CommandDockMain";
            ( (System.Windows.Forms.Control)( this.c1CommandDockMain ) ).Size = new System.Drawing.Size( 568, 568 );
            // 
            // clLayers
            // 
            this.clLayers.Command = this.cLayer;
            this.clLayers.SortOrder = 2;
            // 
            // cLayer
            // 
            this.cLayer.Icon = ( (System.Drawing.Icon)( resources.GetObject( "cLayer.Icon" ) ) );
            this.cLayer.Name = "cLayer";
            this.cLayer.ShortcutText = "";
            this.cLayer.Text = "Layers";
            this.cLayer.Click += new C1.Win.C1Command.ClickEventHandler( this.cLayer_Click );
            // 
            // AnimationForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
            this.ClientSize = new System.Drawing.Size( 568, 318 );
            this.Controls.Add( this.panelMain );
            this.Controls.Add( this.c1CommandDockTools );
            this.Controls.Add( this.statusBar1 );
            this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
            this.KeyPreview = true;
            this.Name = "AnimationForm";
            this.Text = "AnimationForm";
            this.Closing += new System.ComponentModel.CancelEventHandler( this.AnimationForm_Closing );
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.AnimationForm_FormClosing );
            this.Load += new System.EventHandler( this.AnimationForm_Load );
            this.KeyDown += new System.Windows.Forms.KeyEventHandler( this.AnimationForm_KeyDown );
            this.Resize += new System.EventHandler( this.AnimationForm_Resize );
            ( (System.ComponentModel.ISupportInitialize)( this.statusBarPanelTime ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.statusBarPanelStatus ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.statusBarPanelSimUpdateInterval ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.c1CommandHolder1 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.c1CommandDockTools ) ).EndInit();
            this.c1CommandDockTools.ResumeLayout( false );
            ( (System.ComponentModel.ISupportInitialize)( this.c1DockingTabMain ) ).EndInit();
            this.c1DockingTabMain.ResumeLayout( false );
            this.panelMain.ResumeLayout( false );
            ( (System.ComponentModel.ISupportInitialize)( this.c1CommandDockMain ) ).EndInit();
            this.c1CommandDockMain.ResumeLayout( false );
            this.ResumeLayout( false );

        }

        /// <summary>
        /// Ties one model to its simulation ID, layout and the animation control that renders it.
        /// </summary>
        private class AnimationModelInfo {
            /// <summary>
            /// The model description. Its ModelData.ModelID is the key used to match events, state
            /// reports and close requests.
            /// </summary>
            public SimulationModelInfo ModelInfo;
            public LayoutData SimLayout;
            /// <summary>
            /// Null until AddSimulationModel assigns the view it has just built.
            /// </summary>
            public DeveloperGUI AnimationControl;
            /// <summary>
            /// Kept only so that closing the form can pass it to StopSimulation.
            /// </summary>
            public Guid SimulationID = Guid.Empty;

            public AnimationModelInfo(SimulationModelInfo modelInfo, Guid simulationID,
                LayoutData simLayout) {
                this.ModelInfo = modelInfo;
                this.SimLayout = simLayout;
                this.SimulationID = simulationID;
            }
        }

        /// <summary>
        /// Has the same signature as UpdateStatusBar, so Control.Invoke can call it with the
        /// two-element parameter array.
        /// </summary>
        private delegate void ThreadDelegate(int value1, string text);
    }
}
