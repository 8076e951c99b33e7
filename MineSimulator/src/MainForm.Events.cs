using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SyvoLia;
using SyvoLia.Core;
using SimDataStorage;
using SyvoLia.Baseclasses;
using System.Threading;

using C1.Win.C1Command;

using WeifenLuo.WinFormsUI.Docking;
using System.Runtime.InteropServices;
using System.Linq;
using SyvoLia.WorkManagement;
using CodeSupport;
using MineSimulator.Forms;
using MineSimulator.DockControls;
using System.Drawing.Printing;

namespace MineSimulator
{
    /// <summary>
    /// MainForm is used for showing the main screen of the application. The first form you will see when
    /// starting the simulator. Inherits from C1RibbonForm to be able to use the Ribbon controls. The
    /// MainForm contains a tab control and acts as a host for many of the sub screens. When any of the Developer tabs are shown
    /// the sub screens are not shown, but the developer gui is present.
    /// </summary>
    public partial class MainForm : C1.Win.C1Ribbon.C1RibbonForm, IWorkManagerHost
    {
        /// <summary>
        /// Callback function to get new states for simulations running and gets status for each simulation running.
        /// </summary>
        /// <param name="simulationID">The id of the simulation</param>
        /// <param name="status">The clientStatus of the clientstate</param>
        /// <param name="simTime">The simulation time of the simulation when information was sent from the local server</param>
        /// <param name="runningRemotely">Set as false is the simulation is running locally</param>
        private void SimulationModelManager_ClientStateChanged(Guid simulationID, ClientStatusEnum status, DateTime simTime, bool runningRemotely)
        {
            // Runs on a non-GUI thread. Any exception is logged and swallowed, so GUI updates
            // already done are kept and the rest is skipped.
            try
            {
                object[] parameters;
                bool updated = false;
                string extraInfo = null;
                string duration = null;

                // Get the model data for the simulation ID
                ModelDataHolder modelData = SimulationModelManager.GetModelDataFromSimulationID(simulationID);

                // If the function is an ongoing function, remove the modelData from the list of models in ongoing function.
                // If there are no more ongoing functions. Set the ongoing function to none and update the gui status
                if (OngoingFunction != OngoingFunctionEnum.None)
                {
                    Guid modelID = Guid.Empty;
                    if (modelData != null)
                    {
                        modelID = modelData.ModelID;

                        // A Ready report while StartAllWithoutAnimation is running does not
                        // complete the function for that model. The model stays in
                        // OngoingFunctionModels until it reports a later status, so the ongoing
                        // function is not cleared too early.
                        bool processData = true;
                        switch (status)
                        {
                            case ClientStatusEnum.Ready:
                                if (OngoingFunction == OngoingFunctionEnum.StartAllWithoutAnimation)
                                    processData = false;
                                break;
                        }
                        if (processData)
                        {
                            OngoingFunctionModels.Remove(modelID);
                            if (OngoingFunctionModels.Count == 0)
                            {
                                OngoingFunction = OngoingFunctionEnum.None;
                                // The lookup may return null. It is passed to SetGuiState
                                // unchanged.
                                SimulationModelInfo simulationModelInfoAfterPerformingFunction = SimulationModelInfoList.Find(s => s.ModelData.ModelID.Equals(modelData.ModelID));
                                SetGuiControlStateDelegate d1 = new SetGuiControlStateDelegate(SetGuiState);
                                parameters = new object[2];
                                parameters[0] = GUIControlTypeEnum.SimulationControls;
                                parameters[1] = simulationModelInfoAfterPerformingFunction;
                                // Control.Invoke runs the delegate on the GUI thread and blocks
                                // until it returns. It needs the window handle to exist.
                                Invoke(d1, parameters);

                                // Marks that the simulation controls were already refreshed. The
                                // button-state update further down is then skipped for this call.
                                updated = true;
                            }
                        }
                    }
                }

                // Stays Unknown for statuses not listed below. The button-state update is then
                // skipped.
                SimulationStateEnum syvoLiaStatus = SimulationStateEnum.Unknown;
                switch (status)
                {
                    case ClientStatusEnum.Ready:
                        syvoLiaStatus = SimulationStateEnum.ReadyToStart;
                        break;
                    case ClientStatusEnum.Paused:
                        syvoLiaStatus = SimulationStateEnum.Paused;
                        break;
                    case ClientStatusEnum.Started:
                        syvoLiaStatus = SimulationStateEnum.Running;
                        break;
                    case ClientStatusEnum.NoShiftStarted:
                    case ClientStatusEnum.ClosingDownShift:
                        {
                            // The model info is matched by reference to the ModelDataHolder, not
                            // by model ID.
                            var info = SimulationModelInfoList.Find(s => s.ModelData == modelData);
                            // Show simulation duration in status bar
                            TimeSpan sp = DateTime.Now - info.SimulationStartedAt;
                            // Hours is the hour component of the span, and seconds are not zero
                            // padded. Example: 1 h 5 min 7 s gives "01:05.7".
                            duration = String.Format("{0:00}:{1:00}.{2}", sp.Hours, sp.Minutes, sp.Seconds);

                            // Causes are read from the layout of the local Simulator instance, so
                            // the list is only built when the run is local.
                            if (!runningRemotely)
                            {
                                List<MineSection> sections = Simulator.Instance.Layout.FindSections(MineSection.SectionTypeEnum.Development);
                                if (sections != null)
                                {
                                    DevelopmentSectionData section = null;
                                    List<StatusInfo> workingStatus = new List<StatusInfo>();
                                    double statusAndTime = 0;
                                    string statusInfo = null;
                                    for (int i = 0; i < sections.Count; i++)
                                    {
                                        // The cast assumes FindSections with the Development type
                                        // returns only DevelopmentSectionData items. Any other
                                        // item throws and lands in the catch below.
                                        section = (DevelopmentSectionData)sections[i];
                                        statusAndTime = section.GetDevelopmentStatusAndCause(out statusInfo);
                                        // Only entries with a positive time are listed. Zero or
                                        // negative means no cause is reported.
                                        if (statusAndTime > 0)
                                        {
                                            statusInfo = string.Format("{0}: {1}", section.OriginalName, statusInfo);
                                            workingStatus.Add(new StatusInfo(statusAndTime, statusInfo));
                                        }
                                    }
                                    var stations = Simulator.Instance.Layout.GetAllStations();
                                    if (stations != null)
                                    {
                                        for (int i = 0; i < stations.Count; i++)
                                        {
                                            // Only these three station types report a work status
                                            // and cause.
                                            if (stations[i] is LoadingBay2Location || stations[i] is ConveyorStartLocation || stations[i] is ConveyorEndLocation)
                                            {
                                                statusAndTime = ((MineLocation)stations[i]).GetWorkStatusAndCause(out statusInfo);
                                                if (statusAndTime > 0)
                                                {
                                                    statusInfo = string.Format("{0}: {1}", stations[i].Name, statusInfo);
                                                    workingStatus.Add(new StatusInfo(statusAndTime, statusInfo));
                                                }
                                            }
                                        }
                                    }
                                    // Sorted ascending by Time, so only the 20 entries with the
                                    // smallest times are kept below.
                                    workingStatus = workingStatus.OrderBy(o => o.Time).ToList();
                                    if (workingStatus.Count > 0)
                                    {
                                        extraInfo = "";
                                        // At most 20 entries are added to the status text.
                                        for (int i = 0; i < Math.Min(20, workingStatus.Count); i++)
                                        {
                                            // Time is in seconds. Days are whole and hours keep
                                            // their fraction. Example: 95400 gives "1 days 2.5
                                            // hours (95400)". Each entry starts on a new line.
                                            extraInfo += string.Format("\n{0}; Time activated:{1} days {2} hours ({3})", workingStatus[i].Info, (int)(workingStatus[i].Time / Simulator.SecondsPerDay), (workingStatus[i].Time % Simulator.SecondsPerDay) / 3600.0, workingStatus[i].Time);
                                        }
                                    }
                                }
                            }
                            syvoLiaStatus = SimulationStateEnum.Done;
                        }
                        break;
                }

                // Update status in SimulationStatusControl
                SimulationStatusChangedDelegate d = new SimulationStatusChangedDelegate(SimulationsRunning.SimulationStatusChanged);
                // Sent for every status. extraInfo and duration stay null unless the shift is
                // finished or being closed down.
                parameters = new object[] { simulationID, status, simTime, extraInfo, duration };
                Invoke(d, parameters);

                // Update status bar gui if modelData is current model
                if (runningRemotely && syvoLiaStatus != SimulationStateEnum.Unknown && !updated && modelData != null)
                {
                    SimulationModelInfo simulationModelInfo = SimulationModelInfoList.Find(s => s.ModelData.ModelID.Equals(modelData.ModelID));
                    SetSimulateButtonStatesDelegate d2 = new SetSimulateButtonStatesDelegate(SetSimulateButtonStates);
                    parameters = new object[3];
                    parameters[0] = simulationModelInfo;
                    parameters[1] = syvoLiaStatus;
                    parameters[2] = true;
                    Invoke(d2, parameters);
                }

            }
            catch (Exception ex)
            {
                // Only the message is logged, without the stack trace.
                _logger.ErrorFormat("Client state changed error:{0}", ex.Message);
            }
        }

        #region Simulation event handling

        /// <summary>
        /// Callback function for the ReportPeriodDataAvailableEvent.
        /// Tells the ReportDataProcessor to add a new report to the list
        /// to handle. Adds the new data to the ReportDataHandler.
        /// </summary>
        /// <param name="period">The period to report (-1 for last period, -2 for all periods after the last period calulated)</param>
        /// <param name="modelID">The model id the information should be reported for</param>
        private void SimulationModelManager_ReportPeriodDataAvailableEvent(int period, Guid modelID)
        {
            ReportDataHandler.AddNewDataRequest(period, modelID);
        }

        /// <summary>
        /// Callback function for the SimulationModelManagerUpdateAnimationEvent. Updates the
        /// animation window if the animation window is found.
        /// </summary>
        /// <param name="modelID">The model id the information is reported for</param>
        /// <param name="events">A list of simevents occuring in the simulation</param>
        void SimulationModelManager_UpdateAnimationEvent(Guid modelID, List<SimEvent> events)
        {
            // AnimationWindow is null after the view has closed, and updates are then dropped.
            // ToArray passes a separate array rather than the event list.
            if (AnimationWindow != null)
            {
                AnimationWindow.UpdateAnimation(modelID, events.ToArray());
              
            }
        }        
        
        /// <summary>
        /// Called when the animation window is closed.
        /// </summary>
        void AnimationWindow_Closed(object sender, EventArgs e)
        {
            var animationForm = (AnimationForm)sender;
            // The reference is cleared first, so UpdateAnimationEvent and the state handler stop
            // forwarding to the closed form.
            AnimationWindow = null;

            SimulationStateEnum status = SimulationStateEnum.ReadyToStart;
            SimulationStateEnum oldStatus = SimulationStateEnum.Unknown;
            if (animationForm.SimulationModels.Count > 0)
            {
                for (int i = 0; i < animationForm.SimulationModels.Count; i++)
                {
                    status = SimulationModelManager.GetSimulationState(animationForm.SimulationModels[i].ModelData.ModelID);

                    // Models that have not started, are paused or have an unknown state are
                    // stopped when the animation view closes. Models that are running keep going
                    // with animation switched off.
                    if (status == SimulationStateEnum.Unknown || status == SimulationStateEnum.Paused || status == SimulationStateEnum.ReadyToStart)
                    {
                        if (Logger != null)
                        {
                            // Logging is stopped once for each model stopped in this loop.
                            Logger.StopLogging();
                        }

                        var simulationModelInfo = SimulationModelInfoList.Find(r => r.ModelData.ModelID == animationForm.SimulationModels[i].ModelData.ModelID);
                        UnlockInterface(simulationModelInfo);

                        SimulationModelManager.StopSimulation(animationForm.SimulationModels[i].ModelData.ModelID, Guid.Empty);

                        // Only the first stopped model with a known state moves oldStatus from
                        // Unknown to Done. Once any model is found still running, oldStatus stays
                        // Running for the rest of the loop.
                        if (status != SimulationStateEnum.Unknown && oldStatus == SimulationStateEnum.Unknown)
                        {
                            oldStatus = SimulationStateEnum.Done;
                        }
                    }
                    else
                    {
                        oldStatus = SimulationStateEnum.Running;
                        Animation = false;
                    }

                    // "Simulation aborted" is shown only while no model has been found still
                    // running.
                    switch (oldStatus)
                    {
                        case SimulationStateEnum.Unknown:
                        case SimulationStateEnum.Done:
                            statusBarPanelStatus.Text = "Simulation aborted";
                            break;
                    }
                    // The message panel is cleared on every pass.
                    statusBarPanelMessage.Text = string.Format("");

                    // Setting the Status of the model with Selected Index
                    if (oldStatus == SimulationStateEnum.Unknown)
                    {
                        SetGuiState(GUIControlTypeEnum.SimulationControls, CurrentModel);
                    }
                }

                // Setting the status of the selected model
                SetGuiState(GUIControlTypeEnum.SimulationControls, CurrentModel);
            }
            else
            {
                // With no models attached to the animation, only finished or finishing models with
                // a locked interface are unlocked. Others are left as they are.
                var listSize = SimulationModelInfoList.Count;
                for (int i = 0; i < listSize; i++)
                {
                    status = SimulationModelManager.GetSimulationState(SimulationModelInfoList[i].ModelData.ModelID);
                    _logger.InfoFormat("Animation form closed. Simulation index:{0}; state:{1}", i, status);
                    if (status == SimulationStateEnum.Done || status == SimulationStateEnum.Finishing)
                    {
                        if (SimulationModelInfoList[i].InterfaceLocked != LockTypeEnum.None)
                            UnlockInterface(SimulationModelInfoList[i]);
                    }
                }
                SetGuiState(GUIControlTypeEnum.SimulationControls, CurrentModel);
            }
        }

        /// <summary>
        /// Print page handler.
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="e">Ignored</param>
        private void pd_PrintPage(object sender, PrintPageEventArgs e)
        {
        }

        /// <summary>
        /// Callback for status changes reported by the statistics module.
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="e">Ignored</param>
        private void MainForm_SimStatStatusChangedEvent(object sender, SimStat.ProgressArgs e)
        {
        }

        /// <summary>
        /// Stores the status message and shows it in the status bar if the developer tab is selected.
        /// </summary>
        /// <param name="message">The message to show</param>
        private void DeveloperGUI_showStatusMessage(string message)
        {
            StatusMessage = message;
            // The message is always stored, but shown only while tab index 1 is selected.
            // MainForm_TabIndexChanged shows it again when that tab is selected later.
            if (!UseDockableControls)
            {
                if (SubTabs[0].SelectedIndex == 1)
                {
                    statusBarPanelMessage.Text = message;
                }
            }
            else if (c1DockingTab1.SelectedIndex == 1)
            {
                statusBarPanelMessage.Text = message;
            }
        }

        /// <summary>
        /// Shows the stored status message in the status bar when the developer tab is selected.
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="e">Ignored</param>
        private void MainForm_TabIndexChanged(object sender, EventArgs e)
        {
            if (!UseDockableControls)
            {
                if (SubTabs[0].SelectedIndex == 1)
                {
                    statusBarPanelMessage.Text = StatusMessage;
                }
            }
            else if (c1DockingTab1.SelectedIndex == 1)
            {
                statusBarPanelMessage.Text = StatusMessage;
            }
        }

        /// <summary>
        /// Signals that the window handle has been created.
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Set after the base call, so threads released by mre find the handle already created
            // and can use Invoke.
            mre.Set();
        }

        /// <summary>
        /// Stops all simulations and background work when the main form is closing.
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="e">Ignored</param>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Simulations are stopped before the simulator exits and the session is logged out.
            // e.Cancel is never set, so closing always goes ahead.
            SimulationModelManager.StopAllSimulations();
            if (DoneThread != null && DoneThread.IsAlive)
            {
                // Thread.Abort raises a ThreadAbortException in DoneThread.
                DoneThread.Abort();
            }
            Simulator.Instance.ExitSimulation();
            CodeUtil.Logout();
            if (layoutViewForm != null && layoutViewForm.Visible)
            {
                layoutViewForm.Close();
            }
        }

        /// <summary>
        /// Callback for the SimulatorSimulationStateChangedEvent. This function is used to
        /// update the userinterface when something happens to the currently simulating simulation.
        /// Done with a callback as simulation is done in another thread and we need to use Invoke to
        /// do the corrections in the GUI in the hostThread.
        /// </summary>
        /// <param name="newState">The new state for the simulation</param>
        /// <param name="simulationID">The Guid of the simulation having the state that has changed</param>
        /// <param name="message">An optional message that is shown in the status bar and sent as a parameter to the SimulationStatusChangedEventHandler</param>
        void Simulator_SimulationStateChangedEvent(SimulationStateEnum newState, Guid simulationID, string message)
        {
            try
            {
                ThreadDelegate d = new ThreadDelegate(UpdateStatusBar);
                double sectime = Simulator.Instance.CurrentSimulationTime;

                // Index 0 is passed to UpdateStatusBar as 0. The message at index 1 stays null for
                // states without text below.
                object[] parameters = new object[2] { 0, null };

                ModelDataHolder modelData = SimDataStorage.SimulationModelManager.GetModelDataFromSimulationID(simulationID);
                if (OngoingFunction != OngoingFunctionEnum.None)
                {
                    Guid modelID = Guid.Empty;
                    if (modelData != null)
                    {
                        modelID = modelData.ModelID;

                        // Same rule as in SimulationModelManager_ClientStateChanged, except that
                        // here the GUI state is not refreshed when the list empties.
                        bool processData = true;
                        switch (newState)
                        {
                            case SimulationStateEnum.ReadyToStart:
                                if (OngoingFunction == OngoingFunctionEnum.StartAllWithoutAnimation)
                                    processData = false;
                                break;
                        }
                        if (processData)
                        {
                            OngoingFunctionModels.Remove(modelID);
                            if (OngoingFunctionModels.Count == 0)
                            {
                                OngoingFunction = OngoingFunctionEnum.None;
                            }
                        }
                    }
                }
                switch (newState)
                {
                    case SimulationStateEnum.Running:
                        parameters[1] = "Simulation running...";
                        // The counter thread is started only when none is stored yet. This handler
                        // never clears it.
                        if (TimeCounterThread == null)
                        {
                            TimeCounterThread = new Thread(new ThreadStart(TimeCounter));
                            TimeCounterThread.Start();
                        }
                        break;
                    case SimulationStateEnum.ReadyToStart:
                        parameters[1] = "Simulation ready";
                        break;
                    case SimulationStateEnum.Paused:
                        parameters[1] = "Simulation paused";
                        break;
                    case SimulationStateEnum.Done:
                        parameters[1] = "";
                        break;
                    case SimulationStateEnum.Finishing:
                        // FinishInProgress is set here and not cleared in this method.
                        FinishInProgress = true;
                        parameters[1] = "";
                        break;

                }
                // The status bar is updated on the GUI thread before the animation window gets the
                // same text.
                Invoke(d, parameters);

                if (AnimationWindow != null)
                {
                    // Receives null for states without a message.
                    AnimationWindow.SetStatusString((string)parameters[1]);
                }

                SimulationModelInfo simulationModelInfo = SimulationModelInfoList.Find(s => s.ModelData.ModelID.Equals(modelData.ModelID));

                SetSimulateButtonStatesDelegate d2 = new SetSimulateButtonStatesDelegate(SetSimulateButtonStates);
                parameters = new object[3];
                parameters[0] = simulationModelInfo;
                parameters[1] = newState;
                parameters[2] = true;
                Invoke(d2, parameters);

                if (SimulationsRunning != null)
                {
                    SimulationStatusChangedDelegate d3 = new SimulationStatusChangedDelegate(SimulationsRunning.SimulationStatusChanged);
                    // Index 2 holds the simulation date and index 3 the message. Index 1 is filled
                    // per state, and only Paused, Done and Finishing are forwarded to the status
                    // control.
                    parameters = new object[5];
                    parameters[0] = simulationID;
                    parameters[2] = Simulator.Instance.CurrentSimulationDate;
                    parameters[3] = message;
                    switch (newState)
                    {
                        case SimulationStateEnum.Paused:
                            parameters[1] = ClientStatusEnum.Paused;
                            Invoke(d3, parameters);
                            break;
                        case SimulationStateEnum.Done:
                        // Done and Finishing both report ClosingDownShift, the same status the
                        // client callback uses for a finished shift.
                        case SimulationStateEnum.Finishing:
                            parameters[1] = ClientStatusEnum.ClosingDownShift;

                            // Show simulation duration in status bar
                            TimeSpan sp = DateTime.Now - simulationModelInfo.SimulationStartedAt;
                            // Same duration format as in
                            // SimulationModelManager_ClientStateChanged. Example: 0 h 12 min 3 s
                            // gives "00:12.3".
                            parameters[4] = String.Format("{0:00}:{1:00}.{2}", sp.Hours, sp.Minutes, sp.Seconds);
                            Invoke(d3, parameters);
                            break;
                    }
                }
            }
            catch(Exception ex)
            {
                _logger.ErrorFormat("Error in Simulator_SimulationStateChangedEvent. New state:{0}. Error:{1}. Stack trace:{2}", newState, ex.Message,ex.StackTrace);
            }
        }

        /// <summary>
        /// Selects the simulation model belonging to the changed sub screen in the model combobox.
        /// </summary>
        /// <param name="form">The sub screen that has changed</param>
        private void SubScreenChangedEvent(SubScreenBase form)
        {
            // Guid.Empty means the sub screen is not bound to a model. Nothing happens if it
            // already shows the current model.
            if (!form.ModelID.Equals(Guid.Empty) && !form.ModelID.Equals(CurrentModel.ModelData.ModelID))
            {
                SimulationModelInfo modelInfo = null;
                if (AllowSeveralSimulations)
                {
                    // The first combobox entry with the same model ID is selected. If none
                    // matches, the selection is left unchanged.
                    for (int i = 0; i < comboboxControlHost1.Combobox.Items.Count; i++)
                    {
                        modelInfo = (SimulationModelInfo)comboboxControlHost1.Combobox.Items[i];
                        if (modelInfo.ModelData.ModelID.Equals(form.ModelID))
                        {
                            comboboxControlHost1.Combobox.SelectedIndex = i;
                            return;
                        }
                    }
                }
            }
        }
        
        private void tabControl_TabPageClosed(object sender, C1.Win.C1Command.TabPageEventArgs e)
        {
            // Closing a tab page hides the running simulations view.
            SimulationsRunning.Visible = false;
        }
        /// <summary>
        /// Checks if attributes are defined and enable the attribute based coloring if so.
        /// Also refreshes all subscreens due to attributes being changed. Called when
        /// attributes are added or removed.
        /// </summary>
        /// <param name="list">Ignored</param>
        void ModelDataHolder_DefinedAttributesChangedEvent(AttributeList list)
        {
            // The colour group is hidden when no attributes are defined. Sub screens are refreshed
            // in both cases.
            if (ModelDataHolder.DefinedAttributes == null || ModelDataHolder.DefinedAttributes.Count == 0)
            {
                ribbonGroupColour.Visible = false;
            }
            else
            {
                ribbonGroupColour.Visible = true;
                FillAttributeColourFilters();
            }

            RefreshSubScreens();
        }
        #endregion
        #region GUIControlEvents
        /// <summary>
        /// Used to synchronize the docked controls so that if a developer control is selected the same control is
        /// selected in in all developer tabs. Called before the selection is changed. If any problem just show control according to 
        /// selection not syncronizing the contents.
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="e">Contains the old and new selected index</param>
        void c1DockingTab1_SelectedIndexChanging(object sender, C1.Win.C1Command.SelectedIndexChangingEventArgs e)
        {
            // SelectedIndex and NewIndex are -1 when no tab is involved, so copying is skipped.
            if (AllowSeveralSimulations && c1DockingTab1.SelectedIndex >= 0 && e.NewIndex >= 0)
            {
                SubScreenDockAreaControl subScreenControlCurrent = null;
                SubScreenDockAreaControl subScreenControlNew = null;

                // Each docking tab page is expected to hold a SubScreenDockAreaControl as its
                // first control.
                subScreenControlCurrent = (SubScreenDockAreaControl)c1DockingTab1.TabPages[c1DockingTab1.SelectedIndex].Controls[0];
                subScreenControlNew = (SubScreenDockAreaControl)c1DockingTab1.TabPages[e.NewIndex].Controls[0];

                // The layout is copied before the switch, so the new tab opens with the same
                // developer controls.
                subScreenControlNew.TabConfiguration = subScreenControlCurrent.TabConfiguration;
            }
        }

        /// <summary>
        /// Callback function when the VehicleDefinition button is pressed in the ribbon group.
        /// Call ShowForm for the Machine type.
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="e">Ignored</param>
        private void ribbonButtonVehicles_Click(object sender, EventArgs e)
        {
            ShowForm(SubScreenBase.FormTypeEnum.Machines);
        }

        /// <summary>
        /// Callback function when the FaceProfile button is pressed in the ribbon group.
        /// Call ShowForm for the FaceProfile type.
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="e">Ignored</param>
        private void ribbonButtonFaceProfiles_Click(object sender, EventArgs e)
        {
            ShowForm(SubScreenBase.FormTypeEnum.FaceProfiles);
        }

        /// <summary>
        /// Callback function when the ActivityCycles button is pressed in the ribbon group.
        /// Call ShowForm for the ActivityCycles type.
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="e">Ignored</param>
        private void ribbonButtonActivityCycles_Click(object sender, EventArgs e)
        {
            ShowForm(SubScreenBase.FormTypeEnum.ActivityCycles);
        }

        /// <summary>
        /// Callback function when the Shift Schedules button is pressed in the ribbon group.
        /// Call ShowForm for the Shift Schedules type.
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="e">Ignored</param>
        private void ribbonButtonShiftSchedules_Click(object sender, EventArgs e)
        {
            ShowForm(SubScreenBase.FormTypeEnum.ShiftSchedules);
        }

        /// <summary>
        /// Callback function when the Rock Properties button is pressed in the ribbon group.
        /// Call ShowForm for the RockProfiles type.
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="e">Ignored</param>
        private void ribbonButtonRockProperties_Click(object sender, EventArgs e)
        {
            ShowForm(SubScreenBase.FormTypeEnum.RockProfiles);
        }
        
        /// <summary>
        /// Callback function when the Operator Costs button i pressed in the ribbon group.
        /// Call ShowForm for OperatorCosts type.
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="e">Ignored</param>
        private void ribbonButtonOperatorCosts_Click(object sender, EventArgs e)
        {
            ShowForm(SubScreenBase.FormTypeEnum.OperatorCosts);
        }

        /// <summary>
        /// Callback function when the Materials button i pressed in the ribbon group.
        /// Call ShowForm for Materials type.
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="e">Ignored</param>
        private void ribbonButtonMaterials_Click(object sender, EventArgs e)
        {
            ShowForm(SubScreenBase.FormTypeEnum.Materials);
        }

        private void ribbonButtonMinerals_Click(object sender, EventArgs e)
        {
            ShowForm(SubScreenBase.FormTypeEnum.MineralForm);
        }

        /// <summary>
        /// Callback function when the Disturbances button is pressed in the ribbon group.
        /// Call ShowForm for the LightVehicleDisturbance type.
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="e">Ignored</param>
        private void ribbonButtonDisturbances_Click(object sender, EventArgs e)
        {
            ShowForm(SubScreenBase.FormTypeEnum.LightVehicleDisturbance);
        }

        private void ribbonButtonAttributes_Click(object sender, EventArgs e)
        {
            ShowForm(SubScreenBase.FormTypeEnum.Attributes);            
        }

        private void ribbonButtonPrecheckConfigurations_Click(object sender, EventArgs e)
        {
            ShowForm(SubScreenBase.FormTypeEnum.PrecheckConfigurations);
        }
        #endregion

        /// <summary>
        /// Both state handlers set None when OngoingFunctionModels becomes empty.
        /// </summary>
        enum OngoingFunctionEnum
        {
            None,                       //0. Default - no function being performed
            StartAll,                   //1. When start is being called for all running simulations
            PauseAll,                   //2. Pause all simulations
            StopAll,                    //3. Stop all simulations
            StartAllWithoutAnimation,   //4.Start all simulations without doing animation
            StopSelectedSimulations,    //5. Stop all selected simulations
            StartAllWithAnimation,      //6. Start all simulations with animation
        }

        private void ribbonButtonNew_Click(object sender, EventArgs e)
        {
            NewDialog();
        }

        private void ribbonButtonOpen_Click(object sender, EventArgs e)
        {
            LoadDialog(CurrentModel);
        }

        private void ribbonButtonSave_Click(object sender, EventArgs e)
        {
            SaveData(CurrentModel, false);
        }

        private void ribbonButtonSaveAs_Click(object sender, EventArgs e)
        {
            // Both output flags are cleared before SaveDataAs runs, so it sees them as false.
            CurrentModel.SaveInfo.SavedOutput = false;
            LayoutData.SaveOutputData = false;
            SaveDataAs(CurrentModel);
        }

        private void ribbonButtonExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ribbonButtonSaveResults_Click(object sender, EventArgs e)
        {
            SaveOutput(CurrentModel);            
        }

        private void ribbonButtonStartSimulation_Click(object sender, EventArgs e)
        {
            StartSimulation();
        }

        private void ribbonButtonStopSimulation_Click(object sender, EventArgs e)
        {
            StopSimulation();
        }

        private void ribbonButtonAnimation_Click(object sender, EventArgs e)
        {
            // Animation follows the toggle state of the button after the click.
            Animation = ribbonButtonAnimation.Pressed;
        }

        /// <summary>
        /// Switches the record button images according to its pressed state.
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="e">Ignored</param>
        private void ribbonButtonRecord_Click(object sender, EventArgs e)
        {
            if (ribbonButtonRecord.Pressed)
            {
                ribbonButtonRecord.LargeImage = MineSim.record_on_32x32;
                ribbonButtonRecord.SmallImage = MineSim.record_on_16x16;
            }
            else
            {
                ribbonButtonRecord.LargeImage = MineSim.Record_off_flat_32x32;
                ribbonButtonRecord.SmallImage = MineSim.Record_off_flat_16x16;
            }
        }

        #region"Ribbon button for import"
        private void ribbonButtonImport_Click(object sender, EventArgs e)
        {
            Form parentForm = new Form();

            ImportWizardControl importWizardControl = new ImportWizardControl();

            parentForm.Controls.Add(importWizardControl);
            parentForm.AutoSize = true;
            parentForm.FormBorderStyle = FormBorderStyle.FixedDialog;
            parentForm.MaximizeBox = false;
            parentForm.MinimizeBox = false;
            // The dialog is owned by the main form and is shown modal, so the main form stays
            // blocked until the wizard closes.
            parentForm.Owner = this;
            parentForm.Icon = this.Icon;
            parentForm.Text = "Import guide";

            ImportExportFormat importExportFormat;
            // The general import format is offered only when the Mesh feature is not licensed. It
            // is tagged with LevelA.
            if (!CodeUtil.HasFeature((int)Feature.FeatureEnum.Mesh))
            {
                // import format for layout and general settings
                string SimNDGeneral = "Import simulations and global data";
                string SimNDGeneralDescription = "Import global data as well as simulations from a previous exported file";
                byte SimNDGeneralComplexity = (byte)ImportExportFormat.ComplexityEnum.Intermediate;
                byte SimNDGeneralUseCount = (byte)ImportExportFormat.PopularityEnum.Many;
                List<int> SimNDGeneralTechnologies = new List<int>();
                SimNDGeneralTechnologies.Add((int)Feature.FeatureEnum.LevelA);
                importExportFormat = new ImportExportFormat(SimNDGeneral, SimNDGeneralDescription, SimNDGeneralComplexity, SimNDGeneralUseCount, SimNDGeneralTechnologies, CreateImportStepGui, PerformImport);
                importWizardControl.AddImportFormat(importExportFormat);
            }

            //Import formats coming from external 3D engines. All supplied as plugin.
            PlanningForm plForm = (PlanningForm)CurrentModel.SubScreensForSimulation.Find(s => s.FormType == SubScreenBase.FormTypeEnum.Planning);
            // true asks the 3D engine plugin for import formats. The export button passes false.
            List<ImportExportFormat> extraImportExportFormats = plForm.GetImportExportFormatsFrom3DEngine(true);
            if (extraImportExportFormats != null)
            {
                for (int i = 0; i < extraImportExportFormats.Count; i++)
                {
                    importWizardControl.AddImportFormat(extraImportExportFormats[i]);
                }
            }                    

            // Sub screens are kept in update mode while the modal import dialog is open. EndUpdate
            // runs only after the dialog has closed.
            for (int i = 0; i < CurrentModel.SubScreensForSimulation.Count; i++)
            {
                CurrentModel.SubScreensForSimulation[i].BeginUpdate();
            }
            parentForm.ShowDialog(this);
            for (int i = 0; i < CurrentModel.SubScreensForSimulation.Count; i++)
            {
                CurrentModel.SubScreensForSimulation[i].EndUpdate();
            }
        }
        #endregion

        #region"Ribbon button for export"
        private void ribbonButtonExport_Click(object sender, EventArgs e)
        {
            Form parentForm = new Form();

            ExportWizardControl exportWizardControl = new ExportWizardControl();

            parentForm.Controls.Add(exportWizardControl);
            parentForm.AutoSize = true;
            parentForm.FormBorderStyle = FormBorderStyle.FixedDialog;
            parentForm.MaximizeBox = false;
            parentForm.MinimizeBox = false;
            parentForm.Owner = this;
            parentForm.Icon = this.Icon;
            parentForm.Text = "Export guide";

            ImportExportFormat importExportFormat;
            // LevelC adds the input and result exports, and LevelA adds the general and sequence
            // exports. The formats are listed in the order they are added.
            if (CodeUtil.HasFeature((int)Feature.FeatureEnum.LevelC))
            {
                // export format for inputs only
                string NIOnly = "Export inputs";
                string NIOnlyDescription = "Exports all inputs to a file for overview";
                byte NIOnlyComplexity = (byte)ImportExportFormat.ComplexityEnum.Easy;
                byte NIOnlyUseCount = (byte)ImportExportFormat.PopularityEnum.Rare;
                List<int> NIOnlyTechnologies = new List<int>();
                NIOnlyTechnologies.Add((int)Feature.FeatureEnum.LevelC);
                importExportFormat = new ImportExportFormat(NIOnly, NIOnlyDescription, NIOnlyComplexity, NIOnlyUseCount, NIOnlyTechnologies, CreateExportStepGui, PerformExport);
                exportWizardControl.AddExportFormat(importExportFormat);
            }
            if (CodeUtil.HasFeature((int)Feature.FeatureEnum.LevelA))
            {
                // export format for layout and general settings
                string SimNDGeneral = "Export simulations and global data";
                string SimNDGeneralDescription = "Exports global data as well as simulations to send to another database";
                byte SimNDGeneralComplexity = (byte)ImportExportFormat.ComplexityEnum.Intermediate;
                byte SimNDGeneralUseCount = (byte)ImportExportFormat.PopularityEnum.Many;
                List<int> SimNDGeneralTechnologies = new List<int>();
                SimNDGeneralTechnologies.Add((int)Feature.FeatureEnum.LevelA);
                importExportFormat = new ImportExportFormat(SimNDGeneral, SimNDGeneralDescription, SimNDGeneralComplexity, SimNDGeneralUseCount, SimNDGeneralTechnologies, CreateExportStepGui, PerformExport);
                exportWizardControl.AddExportFormat(importExportFormat);

                // Export format for the sequence
                string Sqc = "Export the sequence from the results data";
                string SqcDescription = "Exports the sequence, its activities and times for all activties to a file";
                byte SqcComplexity = (byte)ImportExportFormat.ComplexityEnum.Easy;
                byte SqcUseCount = (byte)ImportExportFormat.PopularityEnum.Few;
                List<int> SqcTechnologies = new List<int>();
                SqcTechnologies.Add((int)Feature.FeatureEnum.LevelA);
                importExportFormat = new ImportExportFormat(Sqc, SqcDescription, SqcComplexity, SqcUseCount, SqcTechnologies, CreateExportStepGui, PerformExport);
                exportWizardControl.AddExportFormat(importExportFormat);
            }


            if (CodeUtil.HasFeature((int)Feature.FeatureEnum.LevelC))
            {
                // export format for results
                string NRO = "Export the results";
                string NRODescription = "Exports results from the current simulation to a file";
                byte NROComplexity = (byte)ImportExportFormat.ComplexityEnum.Easy;
                byte NROUseCount = (byte)ImportExportFormat.PopularityEnum.Medium;
                List<int> NROTechnologies = new List<int>();
                NROTechnologies.Add((int)Feature.FeatureEnum.LevelB);
                importExportFormat = new ImportExportFormat(NRO, NRODescription, NROComplexity, NROUseCount, NROTechnologies, CreateExportStepGui, PerformExport);
                exportWizardControl.AddExportFormat(importExportFormat);
            }
            PlanningForm plForm = (PlanningForm)CurrentModel.SubScreensForSimulation.Find(s => s.FormType == SubScreenBase.FormTypeEnum.Planning);
            // false asks the plugin for export formats.
            List<ImportExportFormat> extraImportExportFormats = plForm.GetImportExportFormatsFrom3DEngine(false);
            if (extraImportExportFormats != null)
            {
                //Add the extra export formats to the gui
                for (int i = 0; i < extraImportExportFormats.Count; i++)
                {
                    exportWizardControl.AddExportFormat(extraImportExportFormats[i]);
                }
            }

            parentForm.ShowDialog(this);
        }
        #endregion
    }
}
