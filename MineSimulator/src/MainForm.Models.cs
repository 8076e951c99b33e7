/*
 * Connects simulation models to the ribbon-based main window. It builds each model's sub-screen
 * forms, places them in docking tab pages, loads model data or results into them, and switches
 * ribbon buttons as the simulation state changes. Statistics for one chosen section, or for all
 * development sub-sections, are summed into a five-slot array. Report data arriving for a model is
 * handed to its output sub-screens on the UI thread while the model's results are read-locked.
 * Other helpers read a tab-separated colour table, persist one settings value, update status bar
 * panels, draw printed summary captions and clone the current model under a numbered name.
 * CreateFormsForSimulationModel fills SubScreensForSimulation, which DisplayFormsForModel,
 * LoadNewModelData, LoadNewResults and ShowModel all walk, so it has to run first.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Drawing;
using Graphics = System.Drawing.Graphics;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Security.Principal;

using C1.Win.C1Ribbon;
using WeifenLuo.WinFormsUI.Docking;


using log4net;
using log4net.Config;

using SyvoLia;
using SyvoLia.Baseclasses;
using SyvoLia.WorkManagement;
using MineSimulator.Forms;
using CodeSupport;

using C1.Win.C1SuperTooltip;
using SyvoLia.Core.Settings;



namespace MineSimulator
{
    public partial class MainForm : C1RibbonForm, IWorkManagerHost
    {
        #region IWorkManagerHost Members
        /// <summary>
        /// Writes one value under HKEY_CURRENT_USER. CreateSubKey opens the key, or creates it if
        /// it is missing. The key path is regRoot alone, or regRoot joined to subKey with a
        /// backslash: for example "A" and "B" give "A\B". A null regRoot makes the call do nothing.
        /// A null subKey writes directly under regRoot.
        /// </summary>
        protected void SetRegistryValue(string regRoot,string subKey, string valueName, object Value)
        {
            if (regRoot != null)
            {
                string key = regRoot;
                if(subKey != null)
                {
                    key = regRoot + "\\" +subKey;
                }
                Microsoft.Win32.RegistryKey regkey = 
                    Microsoft.Win32.Registry.CurrentUser.CreateSubKey(key);
                regkey.SetValue(valueName,Value);
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Shows help screen from given source, indicated by active tab.
        /// </summary>
        private void ShowHelp()
        {
        }

        /// <summary>
        /// Returns five totals: [0] NonCarbonDependent, [1] CarbonDependent, [2] heading initial
        /// plus remaining, [3] spads initial plus remaining, and [4] = [2] + [3]. Statistics of any
        /// other type are ignored. Example: heading entries 10 and 5 and a spads entry 3 give
        /// [2]=15, [3]=3 and [4]=18.
        /// </summary>
        private double[] CalculateStatistics(SimulationModelInfo modelInfo, double startTime, double endTime, Guid small3dSecID)
        {
            double[] totalStats = new double[5];

            SectionData sec = null;
            /* Calculate statistics for choosen section */
            List<SectionData> sections = null;
            // Guid.Empty selects every development sub-section. Any other ID restricts the sums to
            // that single section.
            if (small3dSecID != Guid.Empty)
            {
                sec = modelInfo.ModelData.Results.Layout.FindSection(small3dSecID);
                sections = new List<SectionData>();
                sections.Add(sec);
            }
            else
            {
                sections = modelInfo.ModelData.Results.Layout.FindDevelopmentSubSections();
            }
            List<StatisticInfo> stats = null;
            int j;
            // Loop over all sections on top level
            for (int i = 0; i < sections.Count; i++)
            {
                sec = sections[i];
                // Passes the time window, type All and Int32.MinValue to FindStatistics. A null
                // result means the section adds nothing.
                stats = sec.StatisticDateStatistics.FindStatistics(startTime, endTime, StatisticInfo.StatTypeEnum.All, Int32.MinValue);
                // Found statistics for this section
                if (stats != null)
                {
                    for (j = 0; j < stats.Count; j++)
                    {
                        switch ((StatisticInfo.StatTypeEnum)stats[j].Type)
                        {
                            case StatisticInfo.StatTypeEnum.HeadingInitial:
                            case StatisticInfo.StatTypeEnum.HeadingRemaining:
                                totalStats[2] += stats[j].Data;
                                break;

                            case StatisticInfo.StatTypeEnum.SpadsInitial:
                            case StatisticInfo.StatTypeEnum.SpadsRemaining:
                                totalStats[3] += stats[j].Data;
                                break;

                            case StatisticInfo.StatTypeEnum.CarbonDependent:
                                totalStats[1] += stats[j].Data;
                                break;

                            case StatisticInfo.StatTypeEnum.NonCarbonDependent:
                                totalStats[0] += stats[j].Data;
                                break;

                            default:
                                break;
                        }
                    }
                    // Recomputed after each section that has statistics, so it ends as the sum of
                    // the final [2] and [3]. If no section returns statistics it stays 0.
                    totalStats[4] = totalStats[2] + totalStats[3];
                }
            }
            return totalStats;
        }

        /// <summary>
        /// Replaces the 3D visualization ribbon group on the start tab with the one supplied by the
        /// model's Planning sub-screen. The group it inserts is marked with a non-null Tag, so the
        /// next call can find it and remove it. Any exception is logged with its stack trace and is
        /// not rethrown.
        /// </summary>
        private void ShowMenusFor3D(SimulationModelInfo modelInfo)
        {
            if (modelInfo != null)
            {
                try
                {
                    int index = 0;
                    // Scans for the first sub-screen whose FormType is Planning. The loop exits
                    // with index pointing at it.
                    for (index = 0; index < modelInfo.SubScreensForSimulation.Count; index++)
                    {
                        if (modelInfo.SubScreensForSimulation[index].FormType == 
                            SubScreenBase.FormTypeEnum.Planning) break;
                    }
                    PlanningForm plForm = 
                        (PlanningForm)modelInfo.SubScreensForSimulation[index];
                    /* Remove earlier inserted items */
                    foreach (RibbonGroup rg in this.ribbonTabStart.Groups)
                    {
                        if (rg.Tag != null)
                        {
                            this.ribbonTabStart.Groups.Remove(rg);
                            // Ends the loop right after removing, so enumeration does not continue
                            // over the changed collection. At most one tagged group is removed per
                            // call.
                            break;
                        }
                    }
                    RibbonGroup newGroup = plForm.GetCommandsFor3D(PlanningForm.MenuType.Visualization);
                    if (newGroup != null)
                    {
                        // Marks the inserted group so that the removal loop above can recognise it
                        // on the next call.
                        newGroup.Tag = true;
                        this.ribbonTabStart.Groups.Add(newGroup);
                    }
                }
                catch (Exception ex)
                {
                    _logger.ErrorFormat("Error when creating menus for 3D engine:{0}. Stack trace:{1}",ex.Message,ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Draws each section summary caption in the caption font, with a vertical separator from
        /// startY down to toY just after it. Example: startX 50, column offset 100 and measured
        /// width 40 put the text at x=152 and the line at x=194.
        /// </summary>
        private void PrintSectionSummaryCaptions(Graphics gr, int startX, int startY, int toY)
        {
            string text = null;
            Size size;
            RectangleF rect;

            for (int i = 0; i < PrintInfo.SectionSummaryCaptions.Length; i++)
            {
                text = string.Format("{0}", PrintInfo.SectionSummaryCaptions[i]);
                size = gr.MeasureString(text, PrintInfo.CaptionFont).ToSize();
                int xAdj = (int)PrintInfo.SectionSummaryAdjustment;

                // The rectangle is one pixel wider than the measured text, so DrawString does not
                // wrap or clip the caption.
                rect = new RectangleF(startX + PrintInfo.SectionSummaryXpos[i] + 2, startY,
                    size.Width + 1, size.Height);

                gr.DrawString(text, PrintInfo.CaptionFont, PrintInfo.PrintBrush, rect);
                gr.DrawLine(PrintInfo.LinePen, startX + PrintInfo.SectionSummaryXpos[i] + size.Width + 4, startY,
                    startX + PrintInfo.SectionSummaryXpos[i] + size.Width + 4, toY);
            }
        }

        /// <summary>
        /// Forwards load or save progress to ProgressWindow. When no progress window exists the
        /// step is dropped silently.
        /// </summary>
        private void LoadSaveStepCallback(int totalSteps, int currentSteps, string text)
        {
            if (ProgressWindow != null)
            {
                this.ProgressWindow.DoStep(totalSteps, currentSteps, text);
            }
        }

        /// <summary>
        /// Forwards start-up progress steps in the same way. Nothing happens while ProgressWindow
        /// is null.
        /// </summary>
        private void StartStepCallback(int totalSteps, int currentSteps, string text)
        {
            if (ProgressWindow != null)
            {
                ProgressWindow.DoStep(totalSteps, currentSteps, text);
            }
        }

        /// <summary>
        /// Enables and disabled buttons depending on the simulation state.
        /// </summary>
        /// <param name="modelInfo">The model whose state changed.</param>
        /// <param name="state">The new state.</param>
        /// <param name="doCallback">True if the animation window should be updated, otherwise false.</param>
        private void SetSimulateButtonStates(SimulationModelInfo modelInfo, SimulationStateEnum state, 
            bool doCallback)
        {
            // Stored before the switch, so even states with no case below are recorded.
            lastSimState = state;
            switch (state)
            {
                // Not started/stopped.
                case SimulationStateEnum.NotStarted:
                    // NotStarted resets the start buttons to their start images and texts. It
                    // disables stop, animation, start-all and clone, but leaves
                    // ribbonButtonStartSimulation.Enabled as it was.
                    ribbonButtonStartSimulation.LargeImage = MineSim.StartArrow32x32;
                    ribbonButtonStartSimulation.SmallImage = MineSim.StartArrow16x16;
                    ribbonButtonStartAllSimulations.LargeImage = MineSim.startmultiple_32x32;
                    ribbonButtonStartAllSimulations.SmallImage = MineSim.startmultiple_16x16;
                    ribbonButtonStartSimulation.Text = "Start simulation";
                    ribbonButtonStartAllSimulations.Text = "Start All";
                    ribbonButtonStopSimulation.Enabled = ribbonButtonStopAll.Enabled = false;
                    ribbonButtonAnimation.Enabled = false;
                    ribbonButtonStartAllSimulations.Enabled = false;
                    ribbonButtonCloneModel.Enabled = false;
                    break;

                case SimulationStateEnum.Loaded:
                    ribbonButtonStartSimulation.LargeImage = MineSim.StartArrow32x32;
                    ribbonButtonStartSimulation.SmallImage = MineSim.StartArrow16x16;
                    ribbonButtonStartAllSimulations.LargeImage = MineSim.startmultiple_32x32;
                    ribbonButtonStartAllSimulations.SmallImage = MineSim.startmultiple_16x16;
                    ribbonButtonStartSimulation.Text = "Start simulation";
                    ribbonButtonStartAllSimulations.Text = "Start All";
                    ribbonButtonStopSimulation.Enabled = ribbonButtonStopAll.Enabled = false;
                    // Differs from NotStarted only here: animation and start-all become available
                    // once the model is loaded, unless FinishInProgress is set.
                    ribbonButtonAnimation.Enabled = !FinishInProgress;
                    ribbonButtonStartAllSimulations.Enabled = !FinishInProgress;
                    ribbonButtonCloneModel.Enabled = false;
                    break;

                case SimulationStateEnum.EditLoaded:
                case SimulationStateEnum.Initialized:
                case SimulationStateEnum.Stopped:
                case SimulationStateEnum.Finished:
                    ribbonButtonStartSimulation.LargeImage = MineSim.StartArrow32x32;
                    ribbonButtonStartSimulation.SmallImage = MineSim.StartArrow16x16;
                    ribbonButtonStartAllSimulations.LargeImage = MineSim.startmultiple_32x32;
                    ribbonButtonStartAllSimulations.SmallImage = MineSim.startmultiple_16x16;
                    ribbonButtonStartSimulation.Text = "Start simulation";
                    ribbonButtonStartAllSimulations.Text = "Start All";
                    ribbonButtonStopSimulation.Enabled = ribbonButtonStopAll.Enabled = false;
                    // Every resumable state enables both start buttons and animation, and keeps
                    // stop and clone disabled.
                    ribbonButtonAnimation.Enabled = true;
                    ribbonButtonStartSimulation.Enabled = ribbonButtonStartAllSimulations.Enabled = true;
                    ribbonButtonCloneModel.Enabled = false;
                    break;

                // Simulation done.
                case SimulationStateEnum.Done:
                    // Done only disables buttons. Images, texts and the clone button keep whatever
                    // the previous state set.
                    ribbonButtonStopSimulation.Enabled = ribbonButtonStopAll.Enabled = false;
                    ribbonButtonStartAllSimulations.Enabled = ribbonButtonStartSimulation.Enabled = false;
                    ribbonButtonAnimation.Enabled = false;
                    break;

                // Simulation running.
                case SimulationStateEnum.Running:
                    // While running, stop and start are usable only in animation mode. Images and
                    // texts are not reset here.
                    ribbonButtonStopSimulation.Enabled = ribbonButtonStopAll.Enabled = Animation;
                    ribbonButtonStartAllSimulations.Enabled = ribbonButtonStartSimulation.Enabled = Animation;
                    ribbonButtonAnimation.Enabled = false;
                    ribbonButtonCloneModel.Enabled = false;
                    break;

                // Simulation paused.
                case SimulationStateEnum.Paused:
                    ribbonButtonStartSimulation.LargeImage = MineSim.StartArrow32x32;
                    ribbonButtonStartSimulation.SmallImage = MineSim.StartArrow16x16;
                    ribbonButtonStartAllSimulations.LargeImage = MineSim.startmultiple_32x32;
                    ribbonButtonStartAllSimulations.SmallImage = MineSim.startmultiple_16x16;
                    ribbonButtonStartSimulation.Text = "Start simulation";
                    ribbonButtonStartAllSimulations.Text = "Start All";
                    ribbonButtonStopSimulation.Enabled = ribbonButtonStopAll.Enabled = true;
                    ribbonButtonStartAllSimulations.Enabled = ribbonButtonStartSimulation.Enabled = true;
                    ribbonButtonAnimation.Enabled = false;
                    // This case is reached only for Paused, so cloning is enabled whenever a
                    // simulation is paused.
                    ribbonButtonCloneModel.Enabled = state == SimulationStateEnum.Paused;
                    break;

                // Simulation has been "paused" during animation mode.
                case SimulationStateEnum.Paused_By_Animation:
                    // In animation mode the start buttons become pause buttons by switching their
                    // icons and texts, so the same buttons pause the run.
                    ribbonButtonStartSimulation.LargeImage = MineSim.pause_32x32;
                    ribbonButtonStartSimulation.SmallImage = MineSim.pause_16x16;
                    ribbonButtonStartAllSimulations.LargeImage = MineSim.pause_multiple_flat_32x321;
                    ribbonButtonStartAllSimulations.SmallImage = MineSim.pause_multiple_flat_16x16;
                    ribbonButtonStartAllSimulations.Text = "Pause All";
                    ribbonButtonStartSimulation.Text = "Pause simulation";
                    ribbonButtonStopSimulation.Enabled = ribbonButtonStopAll.Enabled = true;
                    ribbonButtonStartAllSimulations.Enabled = ribbonButtonStartSimulation.Enabled = true;
                    ribbonButtonAnimation.Enabled = false;
                    ribbonButtonCloneModel.Enabled = false;
                    break;

                default:
                    break;
            }
            // The animation window is told about the new state only when it exists and doCallback
            // is true. That path reads modelInfo.ModelData, so modelInfo must not be null there.
            if (AnimationWindow != null)
            {
                if (doCallback)
                {
                    AnimationWindow.UpdateUIStateForModel(modelInfo.ModelData.ModelID, state);
                }
            }
        }

        /// <summary>
        /// Writes a text to the status bar panel given by what.
        /// </summary>
        /// <param name="what">The status bar part to update.</param>
        /// <param name="text">The text to show.</param>
        private void UpdateStatusBar(UpdateEnum what, string text)
        {
            // Message writes statusBarPanelStatus and Status1 writes statusBarPanelMessage.
            // Status2 writes the panel at index 2. Values with no case are ignored.
            UpdateEnum updateWhat = what;
            switch (updateWhat)
            {
                case UpdateEnum.Message:
                    statusBarPanelStatus.Text = text;
                    break;

                case UpdateEnum.Status1:
                    statusBarPanelMessage.Text = text;
                    break;

                case UpdateEnum.Status2:
                    statusBar.Panels[2].Text = text;
                    // Empty text stops auto-sizing the panel. Any other text makes the panel size
                    // itself to its contents.
                    if (text == "")
                    {
                        statusBar.Panels[2].AutoSize = StatusBarPanelAutoSize.None;
                    }
                    else
                    {
                        statusBar.Panels[2].AutoSize = StatusBarPanelAutoSize.Contents;
                    }
                    break;

                case UpdateEnum.PluginActivity:
                    statusBarPanelPluginActivity.Text = text;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Blocks until mre is signalled, sleeps 1007 ms, then shows the message field on the UI
        /// thread. After that it logs out through CodeUtil and kills the current process. Because
        /// of the wait, running it on the UI thread would freeze the form until mre is set.
        /// </summary>
        private void ThreadDone()
        {
            mre.WaitOne();
            Thread.Sleep(1007);
            try
            {
                LoadDelegate ld = new LoadDelegate(ShowDone);
                // Invoke runs ShowDone synchronously on the form's thread. Any failure is ignored,
                // so logout and termination still happen.
                Invoke(ld);
            }
            catch (Exception)
            {
            }
            CodeUtil.Logout();
            // Kill ends the process at once, so no further shutdown code in this process runs
            // after it.
            Process.GetCurrentProcess().Kill();
        }


        private void ShowDone()
        {
            // Shows the message field in a modal error box owned by this form.
            MessageBox.Show(this, message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }


        /// <summary>
        /// Reads LicenseExpireWarningDays from SettingsRepository with a null first argument and 28
        /// as the third argument. A null result gives 21. Any other result is unboxed to int, which
        /// throws InvalidCastException if it is boxed as a different type.
        /// </summary>
        private MainForm.SyvoLiaConfig ReadSettings()
        {
            MainForm.SyvoLiaConfig smc = new SyvoLiaConfig();
            object res = SettingsRepository.Read((string)null, "LicenseExpireWarningDays", 28);
            if (res == null)
            {
                smc.LicenseExpireWarningLimit = 21;
            }
            else
            {
                smc.LicenseExpireWarningLimit = (int)res;
            }

            return smc;
        }

        private void WriteSettings(MainForm.SyvoLiaConfig smc)
        {
            // Stores the limit under the same null first argument and key that ReadSettings reads.
            SettingsRepository.Write((string)null, "LicenseExpireWarningDays", smc.LicenseExpireWarningLimit);
        }

        #region Form methods

        /// <summary>
        /// Reloads model data only into output sub-screens. Input screens keep their current
        /// contents.
        /// </summary>
        private void LoadNewResults(SimulationModelInfo modelInfo)
        {
            for (int i = 0; i < modelInfo.SubScreensForSimulation.Count; i++)
            {
                if(modelInfo.SubScreensForSimulation[i].SubScreenType == SubScreenBase.SubScreenTypeEnum.Out)
                {
                    modelInfo.SubScreensForSimulation[i].LoadData(modelInfo.ModelData);
                }
            }
        }

        private void LoadNewModelData(SimulationModelInfo modelInfo)
        {
            try
            {
                for (int i = 0; i < modelInfo.SubScreensForSimulation.Count; i++)
                {
                    // Input screens always load. Once the model has results, every sub-screen
                    // loads, output screens included.
                    if (modelInfo.SubScreensForSimulation[i].SubScreenType == SubScreenBase.SubScreenTypeEnum.In ||
                        modelInfo.ModelData.Results != null)
                    {
                        modelInfo.SubScreensForSimulation[i].LoadData(modelInfo.ModelData);
                    }
                }
                // Only the first WorkManager plugin is initialized with this host and the model
                // data, and then attached to the model.
                if (WorkManagerPlugins != null && WorkManagerPlugins.Count > 0)
                {
                    WorkManagerPlugins[0].InitializePlugin(this, modelInfo.ModelData);
                    modelInfo.ModelData.WorkManagerPlugin = WorkManagerPlugins[0];
                }
            }
            catch (Exception ex)
            {
                // After any failure the remaining screens are not loaded and the model is closed.
                // Callers cannot assume modelInfo is still open afterwards.
                _logger.ErrorFormat("Could not load forms for simulation model {0}. Error:{1}. Stack trace:{2}",
                    modelInfo.ModelName,ex.Message,ex.StackTrace);
                MessageBox.Show("Could not load forms for model! Error in loaded data. Error:" + ex.Message, "Load forms",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                CloseModel(modelInfo);
            }
        }
        /// <summary>
        /// Show new report for specified period.
        /// </summary>
        /// <param name="modelID">The model that has new report data.</param>
        /// <param name="period">The index for reported period.</param>
        private void NewReportDataAvailable(Guid modelID, int period)
        {
            // Looks up the open model whose ModelData has the given ID.
            SimulationModelInfo modelInfo = 
                SimulationModelInfoList.Find(delegate(SimulationModelInfo smi) {
                    return smi.ModelData.ModelID.Equals(modelID);
                });
            NewResultValueDelegate nvd = null;
            object[] args = new object[1];
            // The period is boxed into a one-element array because Invoke passes arguments to the
            // delegate as an object array.
            args[0] = period;
            // Sub-screens are updated only while the results read lock is held. If the lock cannot
            // be taken, nothing is updated and a console line is written.
            if (modelInfo.ModelData.LockResultsForReading())
            {
                /* Go through all sub screens. */
                for (int i = 0; i < modelInfo.SubScreensForSimulation.Count; i++)
                {
                    /* Only if there are any results to show. */
                    if (modelInfo.SubScreensForSimulation[i].SubScreenType == SubScreenBase.SubScreenTypeEnum.Out)
                    {
                        /* And the caller is its home model. */
                        if (modelInfo.SubScreensForSimulation[i].ModelID.Equals(modelID))
                        {
                            try
                            {
                                nvd = new NewResultValueDelegate(modelInfo.SubScreensForSimulation[i].NewReportData);
                                // Invoke runs the sub-screen's NewReportData on the UI thread and
                                // waits for it. An exception is written to the console so the
                                // remaining screens still get the data.
                                Invoke(nvd, args);
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine(ex.Message);
                            }
                        }
                    }
                }
                // The lock is released only after every output screen has been updated. DoEvents
                // then processes queued window messages so the new data can repaint.
                modelInfo.ModelData.ReleaseResultsLockForReading();
                Application.DoEvents();
            }
            else
            {
                Console.WriteLine("Cannot lock resource!");
            }
        }

        private void ShowModel(SimulationModelInfo modelInfo)
        {
            // CurrentModel is set first because the face-profile update at the end of this method
            // reads CurrentModel, not the parameter.
            this.CurrentModel = modelInfo;
            // When several simulations are allowed, each tab's dock area control switches to this
            // model and the GUI state is refreshed. Otherwise the model's own forms are re-hosted
            // in the tabs.
            if (AllowSeveralSimulations)
            {
                DockControls.SubScreenDockAreaControl dac = null;
                for (int i = 0; i < this.c1DockingTab1.TabCount; i++)
                {
                    dac = (DockControls.SubScreenDockAreaControl)this.c1DockingTab1.TabPages[i].Controls[0];
                    dac.ShowModel(modelInfo);
                }
                SetGuiState(GUIControlTypeEnum.All, modelInfo);
                this.ShowMenusFor3D(modelInfo);

            }
            else
            {
                DisplayFormsForModel(modelInfo);
                this.ShowMenusFor3D(modelInfo);
            }
            // Copies the model's active face profiles into the global DataStorage singleton, so it
            // matches the model now shown.
            SimDataStorage.DataStorage.Instance.SetFaceProfileActiveStateInGlobalList(
                CurrentModel.ModelData.ActiveFaceProfiles);
        }

        /// <summary>
        /// Pushes the model's save name to every tab's dock area control when several simulations
        /// are allowed.
        /// </summary>
        private void ChangeFormNames(SimulationModelInfo modelInfo)
        {
            int i;
            if (AllowSeveralSimulations)
            {
                DockControls.SubScreenDockAreaControl dac = null;
                for (i = 0; i < this.c1DockingTab1.TabCount; i++)
                {
                    dac = (DockControls.SubScreenDockAreaControl)this.c1DockingTab1.TabPages[i].Controls[0];
                    dac.SetFormName(modelInfo.ModelData.ModelID, modelInfo.SaveInfo.Savename);
                }
            }
            SimulationModelInfo model = null;
            for (i = 0; i < this.comboboxControlHost1.Combobox.Items.Count; i++)
            {
                model = (SimulationModelInfo)this.comboboxControlHost1.Combobox.Items[i];
                if (model.ModelData.ModelID.Equals(modelInfo.ModelData.ModelID))
                {
                    // Replaces the combobox entry that has the same ModelID with modelInfo, so the
                    // list redraws with the new name. Only the first match is replaced.
                    this.comboboxControlHost1.Combobox.Items[i] = modelInfo;
                    break;
                }
            }
        }

        /// <summary>
        /// Does nothing unless UseDockableControls is set. The first call clears the tabs and
        /// creates one tab per sub-screen, tagged with its FormType. Later calls find the existing
        /// tab by that tag. With several simulations allowed, each tab holds a
        /// SubScreenDockAreaControl as Controls[0], which ShowModel and ChangeFormNames cast to.
        /// Otherwise the tab's content is replaced by the sub-screen itself.
        /// </summary>
        private void DisplayFormsForModel(SimulationModelInfo modelInfo)
        {
            if (UseDockableControls)
            {
                int i, j;
                C1.Win.C1Command.C1DockingTabPage dtp = null;
                if (!this.MainTabsCreated)
                {

                    this.c1DockingTab1.TabPages.Clear();
                }
                DockControls.SubScreenDockAreaControl dac = null;
                for (i = 0; i < modelInfo.SubScreensForSimulation.Count; i++)
                {
                    if (!this.MainTabsCreated)
                    {
                        dtp = new C1.Win.C1Command.C1DockingTabPage();
                        dtp.Tag = modelInfo.SubScreensForSimulation[i].FormType;
                        dtp.Text = modelInfo.SubScreensForSimulation[i].FormName;
                        if (modelInfo.SubScreensForSimulation[i].SubScreenType == SubScreenBase.SubScreenTypeEnum.Out)
                        {
                            // Output sub-screens get image 11 of imageList on their tab.
                            dtp.Image = this.imageList.Images[11];
                        }
                        if (this.AllowSeveralSimulations)
                        {
                            dac = new DockControls.SubScreenDockAreaControl();
                            dac.Dock = DockStyle.Fill;
                            dtp.Controls.Add(dac);
                            // The dock area control's form, dock and active-document events are
                            // wired once, when its tab is created.
                            dac.FormChangedEvent += new DockControls.SubScreenDockAreaControl.FormChangedDelegate(this.SubScreenChangedEvent);
                            dac.DockChanged += new EventHandler(dac_DockChanged);
                            dac.ActiveDocumentChanged += new EventHandler(dac_ActiveDocumentChanged);
                        }
                        this.c1DockingTab1.TabPages.Add(dtp);
                    }
                    else
                    {
                        MineSimulator.Forms.SubScreenBase.FormTypeEnum ftype;
                        for (j = 0; j < this.c1DockingTab1.TabCount; j++)
                        {
                            // Tab Tags hold FormType values set on the first pass, so matching the
                            // tag finds the tab for this kind of sub-screen.
                            ftype = (MineSimulator.Forms.SubScreenBase.FormTypeEnum)this.c1DockingTab1.TabPages[j].Tag;
                            if (ftype == modelInfo.SubScreensForSimulation[i].FormType)
                            {
                                dtp = this.c1DockingTab1.TabPages[j];
                                break;
                            }
                        }
                        if (this.AllowSeveralSimulations)
                        {
                            dac = (DockControls.SubScreenDockAreaControl)dtp.Controls[0];
                        }
                    }
                    modelInfo.SubScreensForSimulation[i].Dock = DockStyle.Fill;
                    if (this.AllowSeveralSimulations)
                    {
                        dac.AddSubScreen(modelInfo.SubScreensForSimulation[i], modelInfo.SaveInfo.Savename);
                    }
                    else
                    {
                        dtp.Controls.Clear();
                        dtp.Controls.Add(modelInfo.SubScreensForSimulation[i]);
                    }
                }

                // Set only after the loop, so the entire first pass creates tabs instead of
                // looking them up.
                this.MainTabsCreated = true;
            }
        }

        /// <summary>
        /// Refreshes the form properties of the dock area control that raised the event. The sender
        /// must be a SubScreenDockAreaControl, or the cast throws.
        /// </summary>
        void dac_ActiveDocumentChanged(object sender, EventArgs e)
        {
            MineSimulator.DockControls.SubScreenDockAreaControl d = (MineSimulator.DockControls.SubScreenDockAreaControl)sender;
            d.GetFormProperties();
        }
        /// <summary>
        /// Handles dock changes the same way as an active document change, by refreshing the
        /// sender's form properties.
        /// </summary>
        void dac_DockChanged(object sender, EventArgs e)
        {
            MineSimulator.DockControls.SubScreenDockAreaControl d = (MineSimulator.DockControls.SubScreenDockAreaControl)sender;
            d.GetFormProperties();
        }

        /// <summary>
        /// Builds the sub-screen list in this order: general settings, planning, fleet, resources
        /// if feature 20 is present, vehicle cost, material cost, statistics if feature 21 is
        /// present, then the output forms. Each "Count - 1" refers to the form just added. On any
        /// failure it logs, shows a message and closes the model.
        /// </summary>
        private void CreateFormsForSimulationModel(SimulationModelInfo modelInfo)
        {
            try
            {
                if (modelInfo != null)
                {
                    modelInfo.SubScreensForSimulation = new List<SubScreenBase>();
                    modelInfo.SubScreensForSimulation.Add(new GeneralSettingsForm(modelInfo.ModelData));
                    modelInfo.SubScreensForSimulation.Add(new PlanningForm(modelInfo.ModelData, modelInfo.VisibleItemsLists));
                    modelInfo.SubScreensForSimulation[modelInfo.SubScreensForSimulation.Count - 1].UpdateStatusBar = UpdateStatusBar;
                    // A failed colour-table read yields null, and that null is passed to the
                    // planning form unchanged.
                    List<int[]> colourTable = ReadColourTable();
                    ((PlanningForm)modelInfo.SubScreensForSimulation[modelInfo.SubScreensForSimulation.Count - 1]).
                        SetColourTable(colourTable);
                    // Attribute colouring is applied immediately only when the colour ribbon group
                    // is visible, using the attribute selected in its combobox.
                    if(this.ribbonGroupColour.Visible)
                    {
                        ((PlanningForm)modelInfo.SubScreensForSimulation[modelInfo.SubScreensForSimulation.Count - 1]).
                            ShowLayoutWithAttributeColours((SyvoLia.Baseclasses.AttributeDefinition)comboboxShowByAttributeColor.SelectedItem);
                    }
                    modelInfo.SubScreensForSimulation.Add(new FleetForm(modelInfo.ModelData, modelInfo.ModelData.Settings.UseEasyShiftScheduling,
                                modelInfo.ModelData.Settings.UseEasyAvailability, ShowScreen));
                    ((FleetForm)modelInfo.SubScreensForSimulation[modelInfo.SubScreensForSimulation.Count - 1]).OpenOperatorCostsFunction = OpenOperatorCostScreen;
                    ((FleetForm)modelInfo.SubScreensForSimulation[modelInfo.SubScreensForSimulation.Count - 1]).OpenShiftsFunction = OpenShiftScreen;
                    if (CodeUtil.HasFeature(20))
                        modelInfo.SubScreensForSimulation.Add(new ResourceForm(modelInfo.ModelData));
                    modelInfo.SubScreensForSimulation.Add(new VehicleCostForm(modelInfo.ModelData));
                    modelInfo.SubScreensForSimulation.Add(new MaterialCostForm(modelInfo.ModelData));
                    if(CodeUtil.HasFeature(21))
                    {
                        modelInfo.SubScreensForSimulation.Add(new SimStatForm(modelInfo.ModelData));
                        ((SimStatForm)modelInfo.SubScreensForSimulation[modelInfo.SubScreensForSimulation.Count - 1]).SimStatStatusChangedEvent +=
                            new SimStatForm.SimStatStatusChangedDelegate(this.MainForm_SimStatStatusChangedEvent);
                    }
                    CreateOutputForms(modelInfo);
                }
            }
            catch (Exception ex)
            {
                _logger.ErrorFormat("Could not create forms for simulation model {0}. Error:{1}. Stack trace:{2}",
                    modelInfo.ModelName, ex.Message, ex.StackTrace);
                MessageBox.Show("Could not create forms for model! Error in loaded data. Error:" + ex.Message, "Create forms",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                CloseModel(modelInfo);
            }

        }

        /// <summary>
        /// Reads ColourCodes.txt from the executing assembly's folder. Each tab-separated line with
        /// exactly three tokens becomes an int[3]. Example: "255\t0\t0" adds {255,0,0}, and a
        /// two-token line is skipped. A missing file returns an empty list. Any read or
        /// number-format error closes the reader and returns null.
        /// </summary>
        List<int[]> ReadColourTable()
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            string folderPath = Path.GetDirectoryName(asm.Location);
            folderPath = folderPath + "\\ColourCodes.txt";
            List<int[]> colourTable = new List<int[]>();
            StreamReader reader = null;
            try
            {
                if (File.Exists(folderPath))
                {
                    string inRow = null;
                    string[] tokens = null;
                    char[] split = { '\t' };
                    int i, j, k;
                    reader = new StreamReader(folderPath);
                    while (!reader.EndOfStream)
                    {
                        inRow = reader.ReadLine();
                        tokens = inRow.Split(split);
                        if (tokens.Length == 3)
                        {
                            i = Convert.ToInt32(tokens[0]);
                            j = Convert.ToInt32(tokens[1]);
                            k = Convert.ToInt32(tokens[2]);
                            colourTable.Add(new int[3] { i, j, k });
                        }
                    }
                    reader.Close();
                }
            }
            catch (Exception)
            {
                if (reader != null)
                {
                    reader.Close();
                }
                return null;
            }

            return colourTable;
        }

        #endregion
      
        /// <summary>
        /// Clones CurrentModel, names it after modelInfo with the next free number in parentheses,
        /// adds it, and locks it for restricted changes. Exceptions are swallowed and the wait
        /// cursor is always restored. The result is null only if the clone itself failed.
        /// </summary>
        private SimulationModelInfo CloneModelAsNewModel(SimulationModelInfo modelInfo)
        {
            Cursor.Current = Cursors.WaitCursor;
            SimulationModelInfo newSim = null;
            try
            {
                newSim = CurrentModel.CloneAsNewModel();
                /* Determine model (Name) index */
                string lastModelName = null;
                int lastModelNameIndex = 0;
                int startOfIndex = 0;
                // Finds the largest number in trailing parentheses among all open model names.
                // Names without a trailing parenthesised integer are ignored.
                for (int i = 0; i < SimulationModelInfoList.Count; i++)
                {
                    lastModelName = SimulationModelInfoList[i].ModelName;
                    if (lastModelName[lastModelName.Length - 1] == ')')
                    {
                        startOfIndex = lastModelName.LastIndexOf('(');
                        if (startOfIndex >= 0)
                        {
                            // Takes the text between the last "(" and the final ")". Example:
                            // "Mine (2)" has length 8 and "(" at index 5, so Substring(6, 1) gives
                            // "2".
                            lastModelName = lastModelName.Substring(startOfIndex + 1, lastModelName.Length - startOfIndex - 2);
                            if (Int32.TryParse(lastModelName, out startOfIndex))
                            {
                                if (startOfIndex > lastModelNameIndex)
                                {
                                    lastModelNameIndex = startOfIndex;
                                }
                            }
                        }
                    }
                }
                // Example: with "Mine" and "Mine (2)" open, the largest number is 2. Cloning "Mine
                // (2)" cuts the name before "(" and gives "Mine (3)", and cloning "Mine" appends "
                // (3)", which also gives "Mine (3)".
                startOfIndex = modelInfo.ModelName.LastIndexOf('(');
                if (startOfIndex >= 0)
                {
                    newSim.ModelName = 
                        string.Format("{0}({1})",modelInfo.ModelName.Substring(0,startOfIndex),lastModelNameIndex+1);
                }
                else
                {
                    newSim.ModelName = 
                        string.Format("{0} ({1})", modelInfo.ModelName, lastModelNameIndex + 1);
                }
                // The save name starts equal to the generated model name.
                newSim.SaveInfo.Savename = newSim.ModelName;
                AddSimulationModel(newSim);
                LockInterface(newSim, LockTypeEnum.RestrictedChanges);
            }
            catch
            {
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return newSim;
        }
        #endregion
    }
}
