/*
 * Starts, pauses, resumes and stops simulations through SimulationModelManager, either for
 * CurrentModel alone or for every model in SimulationModelInfoList. Both start paths hold
 * SimulationStartLock and check for the Simulation or SimulationDemo feature. For each model they
 * start, they save and verify the dirty setup screens, start the run, and on success create the
 * output forms and lock that model's sub-screens against changes. Stopping unlocks them again. The
 * form-wide state these methods share includes OngoingFunction and OngoingFunctionModels for group
 * actions, ProgressWindow, Logger and the ribbon buttons. Smaller helpers cover unsaved-change
 * prompts, log settings stored as a base64 string, printed section summaries, the animation toggle
 * and the functionality level.
 */
using System;
using System.Collections.Generic;
using SimDataStorage;
using MineSimulator.Forms;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using SyvoLia.Baseclasses;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Graphics = System.Drawing.Graphics;
using System.IO.Ports;
using SyvoLia;
using C1.Win.C1Ribbon;
using C1.Win.C1Command;
using SyvoLia.WorkManagement;
using SyvoLia.Core;
using CodeSupport;
using SyvoLia.Core.Settings;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using C1.Win.C1Chart;
using log4net;

namespace MineSimulator
{
    public partial class MainForm : C1RibbonForm, IWorkManagerHost
    {
        /// <summary>
        /// Keeps one SimulationStatusControl for the life of the form and shows it in a bottom
        /// docked tab. Nothing happens while it is already visible, so repeated calls do not stack
        /// tabs. Once it is hidden, a call builds a fresh tab page and tab around the same control
        /// instead of creating a new control.
        /// </summary>
        private void ShowRunningSimulationsWindow( )
        {
            if( SimulationsRunning == null || !SimulationsRunning.Visible )
            {
                C1DockingTabPage tabPage = null;
                tabPage = new C1DockingTabPage();
                tabPage.Text = "Running simulations";
     
                // On the first call the control is created and set to fill its page. On later
                // calls the existing instance is only made visible again, so its contents carry
                // over between showings.
                if( SimulationsRunning == null )
                {
                    SimulationsRunning = new SimulationStatusControl();
                    SimulationsRunning.Dock = DockStyle.Fill;
                }
                else
                {
                    SimulationsRunning.Visible = true;
                }
                // Adding the control to the new page's Controls moves it there from any page it
                // sat on before, because a WinForms control has only one parent.
                tabPage.Controls.Add( SimulationsRunning );
                var newTab = new C1DockingTab();
                newTab.Dock = DockStyle.Bottom;
                newTab.TabPages.Add( tabPage );
                newTab.CanMoveTabs = true;
                // CanCloseTabs lets the user close the page, and that close is routed to
                // tabControl_TabPageClosed.
                newTab.CanCloseTabs = true;
                newTab.Height = 100;
                newTab.TabPageClosed += new TabPageEventHandler( tabControl_TabPageClosed );
                // The new 100 pixel high tab is docked at the bottom of the
                // c1CommandDockRunningSimulations container.
                c1CommandDockRunningSimulations.Controls.Add( newTab );
            }
        }

        /// <summary>
        /// Records the lock type on the model and pushes the same type to every one of its
        /// sub-screens. The detailed amount statistics button is form-wide, so any lock disables
        /// it. StartSimulation and StartAll call this with NoChanges after a successful start, and
        /// CloneModel later tests for that value. The sub-screen list must not be null here.
        /// </summary>
        private void LockInterface( SimulationModelInfo modelInfo, LockTypeEnum lockType )
        {
            modelInfo.InterfaceLocked = lockType;
            ribbonButtonDetailedAmountStatistics.Enabled = false;
            for( int i = 0; i < modelInfo.SubScreensForSimulation.Count; i++ )
            {
                modelInfo.SubScreensForSimulation[ i ].LockInterface( lockType );
            }
        }

        /// <summary>
        /// Reverses LockInterface: re-enables the form-wide statistics button, sets every
        /// sub-screen to LockTypeEnum.None, and clears the model's own flag last. The flag
        /// therefore reads NoChanges until every screen has been released.
        /// </summary>
        private void UnlockInterface( SimulationModelInfo modelInfo )
        {
            ribbonButtonDetailedAmountStatistics.Enabled = true;
            for( int i = 0; i < modelInfo.SubScreensForSimulation.Count; i++ )
            {
                modelInfo.SubScreensForSimulation[ i ].LockInterface( LockTypeEnum.None );
            }
            modelInfo.InterfaceLocked = LockTypeEnum.None;
        }

        /// <summary>
        /// Sets Enabled on every sub-screen of every open model, which is separate from the lock
        /// state that LockInterface tracks. Passing true disables them and false enables them.
        /// Models whose sub-screen list is null are skipped.
        /// </summary>
        private void DisableInterface( bool disable )
        {
            for( int i = 0; i < SimulationModelInfoList.Count; i++ )
            {
                if( SimulationModelInfoList[ i ].SubScreensForSimulation != null )
                {
                    for( int ii = 0; ii < SimulationModelInfoList[ i ].SubScreensForSimulation.Count; ii++ )
                    {
                        SimulationModelInfoList[ i ].SubScreensForSimulation[ ii ].Enabled = !disable;
                    }
                }
            }
        }

        /// <summary>
        /// Restores LogSetting from a base64 string in the SyvoLia settings by decoding it and
        /// deserializing it with BinaryFormatter. A null or empty setting leaves LogSetting as it
        /// was. The base64 decode sits outside the try, so malformed text raises FormatException to
        /// the caller. A deserialization failure is caught and also leaves LogSetting unchanged.
        /// </summary>
        private void LoadLogSettings()
        {
            var settings = SyvoLiaSettings.Default.LogSettings;
            if( settings != null && settings.Length > 0 )
            {
                //DeserializeLogSettings
                byte[] b = Convert.FromBase64String( settings );
                BinaryFormatter bf = new BinaryFormatter();
                MemoryStream ms = null;
                try
                {
                    ms = new MemoryStream( b );
                    LogSetting = ( LogSettings )bf.Deserialize( ms );
                    ms.Close();
                }
                catch( Exception )
                {
                    // On a failed deserialization the stream is closed only if it was created and
                    // still readable, which means it was not already closed.
                    if( ms != null )
                    {
                        if( ms.CanRead )
                        {
                            ms.Close();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prints one summary row per section, beginning at objectlist[topItem] and moving down by
        /// itemHeight per row. For each section, CalculateStatistics is called over the period from
        /// startDate to endDate. Every value except the last one in the returned array is drawn
        /// right-aligned in its column, using the column positions and widths in PrintInfo.
        /// </summary>
        private void PrintSectionSummary( SimulationModelInfo modelInfo, Graphics gr, List<ISequenceStatistics> objectlist, int topItem,
                                                int itemHeight, DateTime startDate, DateTime endDate, int startX, int startY, int toY )
        {
            int width = 0;
            int taryWidth = 0;
            int i;
            Size size;
            PrintInformation.SummaryType type = PrintInformation.SummaryType.DevDistance;
            double[] data = null;
            string text = null;
            // A row is drawn only while its bottom edge stays above toY. Example: startY 100,
            // itemHeight 20 and toY 160 draw rows at 100 and 120; at 140 the test 160 < 160 fails
            // and printing stops.
            for( i = topItem; ( startY + itemHeight < toY ) && ( i < objectlist.Count ); startY += itemHeight, i++ )
            {
                // The period is passed as seconds from the results' SimStartDate. For example, a
                // startDate two hours after SimStartDate gives startTime 7200.
                double startTime = ( startDate - modelInfo.ModelData.Results.Settings.SimStartDate ).TotalSeconds;
                double endTime = ( endDate - modelInfo.ModelData.Results.Settings.SimStartDate ).TotalSeconds;
                // Every object in the list is cast to SectionData to get its GUID, so any other
                // ISequenceStatistics type in the list throws InvalidCastException.
                data = CalculateStatistics( modelInfo, startTime, endTime, ( ( SectionData )objectlist[ i ] ).GUID );
                // The array index is cast straight to SummaryType, so the order of values in data
                // must follow the enum order. The last value is never printed. An index with no
                // matching case leaves text holding the previous column's string.
                for( int ii = 0; ii < data.Length - 1; ii++ )
                {
                    type = ( PrintInformation.SummaryType )ii;
                    switch( type )
                    {
                        case PrintInformation.SummaryType.DevDistance:
                            // The "{0:#}" format rounds to a whole number and prints nothing for
                            // zero. For example, 1234.6 becomes "1235" and 0 becomes "".
                            text = string.Format( "{0:#}", modelInfo.ModelData.Settings.Convert2SmallDistanceFromMeters( data[ ii ] ) );
                            break;

                        case PrintInformation.SummaryType.Ore:
                            // Ore, Waste and Total amounts are held in kilograms and shown in the
                            // model's tonne unit. Rounds are printed as a plain count, and
                            // DevDistance is converted from metres to the small distance unit.
                            text = string.Format( "{0:#}", modelInfo.ModelData.Settings.Convert2TonneFromKilos( data[ ii ] ) );
                            break;

                        case PrintInformation.SummaryType.Waste:
                            text = string.Format( "{0:#}", modelInfo.ModelData.Settings.Convert2TonneFromKilos( data[ ii ] ) );
                            break;

                        case PrintInformation.SummaryType.Rounds:
                            text = string.Format( "{0:#}", data[ ii ] );
                            break;

                        case PrintInformation.SummaryType.Total:
                            text = string.Format( "{0:#}", modelInfo.ModelData.Settings.Convert2TonneFromKilos( data[ ii ] ) );
                            break;
                    }

                    size = gr.MeasureString( text, PrintInfo.CaptionFont ).ToSize();
                    width = PrintInfo.SectionSummaryWidth[ ii ];
                    // The text box is the text width plus 2, capped at the column width minus 2.
                    // For an 80 pixel column, text 50 wide gives 52 and text 90 wide gives 78, and
                    // DrawString clips to that box.
                    if( size.Width + 2 > width )
                    {
                        taryWidth = width - 2;
                    }
                    else
                    {
                        taryWidth = size.Width + 2;
                    }

                    // Right-aligns the box in its column. With startX 10, column x 200, width 80
                    // and taryWidth 52, the box starts at 10 + 200 + 80 - 52 = 238.
                    RectangleF rec = new RectangleF( startX + PrintInfo.SectionSummaryXpos[ ii ] + width - taryWidth, startY,
                                          taryWidth, size.Height );
                    gr.DrawString( text, PrintInfo.CaptionFont, PrintInfo.PrintBrush, rec );
                }
            }
        }

        /// <summary>
        /// For every open model, finds the first sub-screen whose FormType is Planning and passes
        /// the attribute to it so that it recolours its layout. Each model must have a Planning
        /// screen in its list for the cast and indexing below to succeed.
        /// </summary>
        private void ShowLayoutWithAttributeColours( AttributeDefinition attr )
        {
            int ii;
            SimulationModelInfo model = null;
            for( int i = 0; i < SimulationModelInfoList.Count; i++ )
            {
                model = SimulationModelInfoList[ i ];
                ii = 0;
                while( ( ii < model.SubScreensForSimulation.Count ) && ( model.SubScreensForSimulation[ ii ].FormType != SubScreenBase.FormTypeEnum.Planning ) )
                {
                    ii++;
                }
                ( ( PlanningForm )model.SubScreensForSimulation[ ii ] ).ShowLayoutWithAttributeColours( attr );
            }
        }

        /// <summary>
        /// Refreshes only the screens of CurrentModel and does nothing while no model is current.
        /// </summary>
        private void RefreshSubScreens()
        {
            if( CurrentModel != null )
            {
                for( int i = 0; i < CurrentModel.SubScreensForSimulation.Count; i++ )
                {
                    CurrentModel.SubScreensForSimulation[ i ].Refresh();
                }
            }
        }

        /// <summary>
        /// Runs before a simulation starts so that what is typed into input (In) screens reaches
        /// the model data. A dirty input screen first marks the whole model dirty and must pass
        /// Verify. If it fails, the error is shown and the screen is skipped, but the start still
        /// goes ahead. Clean input screens are saved as well, and output screens are never touched.
        /// </summary>
        private void SaveDirtyForms( SimulationModelInfo simInfo )
        {
            for( int i = 0; i < simInfo.SubScreensForSimulation.Count; i++ )
            {
                if( simInfo.SubScreensForSimulation[ i ].SubScreenType == SubScreenBase.SubScreenTypeEnum.In )
                {
                    if( simInfo.SubScreensForSimulation[ i ].Dirty )
                    {
                        simInfo.Dirty = true;
                        // Verify takes in what a setup screen still holds in its boxes (the item
                        // being edited), which SaveData alone leaves out; a screen that fails it is
                        // reported as its OK button reports it, and is not saved.
                        string error;
                        if( !simInfo.SubScreensForSimulation[ i ].Verify( out error ) )
                        {
                            MessageDialog.Show( this, String.Format( "Error in form:{0}", error ), simInfo.SubScreensForSimulation[ i ].FormName, MessageBoxButtons.OK, MessageBoxIcon.Error );
                            continue;
                        }
                    }
                    // Reached for every input screen, dirty or clean, except one that has just
                    // failed Verify.
                    simInfo.SubScreensForSimulation[ i ].SaveData();
                }
            }
        }

        /// <returns>Set to either 1 (Save), 0 (No save needed) or -1 (Process aborted)</returns>
        private short CheckIfDirtyAndSave( SimulationModelInfo simInfo, bool askToSave )
        {
            // With askToSave false, a dirty model returns 1 without asking or saving. Cancel, or
            // Yes with a failed save, returns -1. Otherwise Yes and No return 0, and No also
            // clears the model's Dirty flag.
            short returnValue = 0;
            // With no sub-screen list, only the model's own Dirty flag decides the outcome.
            if( simInfo.SubScreensForSimulation != null )
            {
                // The model's forms are checked for a dirty flag first. The loop below then lifts
                // the first dirty input screen it finds to the model's Dirty flag.
                simInfo.CheckFormsForDirtyFlag();
                for( int i = 0; i < simInfo.SubScreensForSimulation.Count; i++ )
                {
                    if( simInfo.SubScreensForSimulation[ i ].SubScreenType == SubScreenBase.SubScreenTypeEnum.In )
                    {
                        if( simInfo.SubScreensForSimulation[ i ].Dirty )
                        {
                            simInfo.Dirty = true;
                            // One dirty input screen is enough, so the scan stops at the first one
                            // found.
                            break;
                        }
                    }
                }
            }
            if( simInfo.Dirty )
            {
                if( askToSave )
                {
                    string message = String.Format( "The model {0} is not saved. Do you want to save changes before closing it?", simInfo.ModelName );
                    DialogResult res = MessageDialog.Show( this, message, "Mine Simulator", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation );
                    switch( res )
                    {
                        case DialogResult.Yes:
                            // Yes saves through SaveData(simInfo, false). If that save fails, the
                            // close is treated like Cancel.
                            if( !SaveData( simInfo, false ) )
                            {
                                MessageBox.Show( "Data couldn't be saved!. Check data and retry!" );
                                returnValue = -1;
                            }
                            break;

                        case DialogResult.No:
                            // No discards the changes by clearing the flag, so a later check of
                            // this model does not ask again.
                            simInfo.Dirty = false;
                            break;

                        case DialogResult.Cancel:
                            returnValue = -1;
                            break;
                    }
                }
                else
                {
                    return 1;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Works as a single start/pause toggle for CurrentModel, chosen by the model's current
        /// state. Stopped or Initialized starts a new run, Running pauses, and Paused or Finished
        /// resumes through the same StartSimulation(id, false) call. Loading is ignored. Work modes
        /// that come from a plugin must first have working plugin communication and plugin settings
        /// that pass Verify.
        /// </summary>
        private void StartSimulation()
        {
            if( CurrentModel.ModelData.Settings.WorkModeInfo.IsFromPlugin )
            {
                if( CurrentModel.ModelData.WorkManagerPlugin.CommunicationState == CommunicationStateEnum.NotInitialized )
                {
                    // Tries to initialise the plugin at most three times. Each failed attempt is
                    // followed by a 100 ms sleep on the UI thread, so a plugin that never comes up
                    // blocks the form for about 300 ms before the check below.
                    int retryCount = 3;
                    do
                    {
                        CurrentModel.ModelData.WorkManagerPlugin.InitializePlugin( this, CurrentModel.ModelData );
                        if( CurrentModel.ModelData.WorkManagerPlugin.CommunicationState == CommunicationStateEnum.NotInitialized )
                        {
                            System.Threading.Thread.Sleep( 100 );
                        }
                        retryCount--;
                    } while( retryCount > 0 && CurrentModel.ModelData.WorkManagerPlugin.CommunicationState == CommunicationStateEnum.NotInitialized );
                }
                // Any state other than CommunicationPossible stops the start, including states
                // other than NotInitialized that the retry loop does not handle.
                if( CurrentModel.ModelData.WorkManagerPlugin.CommunicationState != CommunicationStateEnum.CommunicationPossible )
                {
                    MessageBox.Show( this, "Communication with the work manager plugin is not established!. Status:" + CurrentModel.ModelData.WorkManagerPlugin.StatusDescription, "Plugin communication", MessageBoxButtons.OK, MessageBoxIcon.Information ); return;
                }
                string msg;
                if( !CurrentModel.ModelData.WorkManagerPlugin.Verify( out msg ) )
                {
                    MessageBox.Show( this, string.Format( "Cannot start simulation. In plugin {0}: {1}", CurrentModel.ModelData.WorkManagerPlugin.Name, msg ), "Plugin settings", MessageBoxButtons.OK, MessageBoxIcon.Information ); return;
                }
            }

            // The lock keeps this method and StartAll from reading and changing simulation states
            // at the same time.
            lock( SimulationStartLock )
            {
                bool res;
                SimulationStateEnum state = SimulationModelManager.GetSimulationState( CurrentModel.ModelData.ModelID );
                switch( state )
                {
                    case SimulationStateEnum.Stopped:
                    case SimulationStateEnum.Initialized:
                        // Both start buttons are disabled before any checks. On this path only the
                        // date error re-enables them directly; the other outcomes go through
                        // SetSimulateButtonStates or SetGuiState.
                        ribbonButtonStartAllSimulations.Enabled = ribbonButtonStartSimulation.Enabled = false;
                        // Either the full Simulation feature or SimulationDemo is enough to start.
                        res = CodeUtil.HasFeature( Feature.FeatureEnum.Simulation );
                        if( !res )
                        {
                            res = CodeUtil.HasFeature( Feature.FeatureEnum.SimulationDemo );
                        }
                        if( res )
                        {
                            // The report handler is created on the first start and then shared by
                            // every later run, including runs started by StartAll.
                            if( ReportDataHandler == null )
                            {
                                ReportDataHandler = new ReportDataProcessor( NewReportDataAvailable );
                            }
                            // A start date later than the end date is accepted only when the model
                            // simulates until finished.
                            if( CurrentModel.ModelData.Settings.SimStartDate > CurrentModel.ModelData.Settings.SimEndDate && !CurrentModel.ModelData.Settings.SimulateUntilFinished )
                            {
                                MessageBox.Show( "Simulation start date cannot be later than the simulation end date!", "Simulation date error", MessageBoxButtons.OK, MessageBoxIcon.Error );
                                ribbonButtonStartAllSimulations.Enabled = ribbonButtonStartSimulation.Enabled = true;
                            }
                            else
                            {
                                // Screens that fail Verify only produce a message here; the start
                                // carries on with the data saved so far.
                                SaveDirtyForms( CurrentModel );
                                try
                                {
                                    ProgressWindow = new ProgressClass( this, 8, "Starting simulation" );
                                    AllowAnimation = true;
                                    bool useProduction = true;
                                    // With animation on, the run is started with useProduction set
                                    // to false.
                                    if( Animation )
                                    {
                                        useProduction = false;
                                    }
                                    string msg = "";
                                    CurrentModel.SimulationStartedAt = DateTime.Now;
                                    // LogSetting must have been loaded before this point. A logger
                                    // that cannot start for every configuration is reported, and
                                    // the simulation continues anyway.
                                    if( LogSetting.Enable )
                                    {
                                        Logger = new LogHandler( CurrentModel.ModelData, LogSetting );
                                        if( !Logger.StartLogging( out msg ) )
                                        {
                                            MessageBox.Show( "Logging could not be started for all log configurations.\nSimulation will continue.\nLog error:" + msg, "Log error", MessageBoxButtons.OK, MessageBoxIcon.Error );
                                        }
                                    }
                                    else
                                    {
                                        // With logging disabled, the simulator's logging is set to
                                        // null so that no log output is written for this run.
                                        Simulator.Instance.SetLogging( null, null );
                                    }
                                    SetSimulateButtonStates( CurrentModel, SimulationStateEnum.Starting, false );
                                    // Differs from the SimulationStartInfo built in StartAll only
                                    // in its second argument, which is false here and true there.
                                    SimulationStartInfo info = new SimulationStartInfo(useProduction, false, Guid.Empty, true);
                                    Guid actualModelID = SimulationModelManager.StartSimulation( CurrentModel.ModelData, StartStepCallback, SimulationFinished, info, out msg );
                                    // A Guid.Empty result means the start failed and msg holds the
                                    // reason. The logger is stopped and the GUI state is reset for
                                    // CurrentModel.
                                    if( actualModelID.Equals( Guid.Empty ) )
                                    {
                                        if( Logger != null )
                                        {
                                            Logger.StopLogging();
                                        }
                                        ProgressWindow.Close();
                                        ProgressWindow = null;
                                        MessageBox.Show( "The simulation could not be started!. Reason:\n" + msg, "Simulation start error", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                                        SetGuiState( GUIControlTypeEnum.SimulationControls, CurrentModel );
                                    }
                                    else
                                    {
                                        // On success the output forms are created and the model is
                                        // locked with NoChanges, which CloneModel later checks
                                        // for.
                                        CreateOutputForms( CurrentModel );
                                        LockInterface( CurrentModel, LockTypeEnum.NoChanges );
                                    }
                                    ProgressWindow = null;
                                }
                                catch( Exception e )
                                {
                                    // Any exception during the start closes the animation and
                                    // progress windows before the error is shown.
                                    if( AnimationWindow != null )
                                    {
                                        AnimationWindow.Close();
                                    }
                                    if( ProgressWindow != null )
                                    {
                                        ProgressWindow.Close();
                                    }
                                    ProgressWindow = null;
                                    MessageDialog.Show( this, e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
                                }
                            }
                        }
                        else
                        {
                            // Without either feature, the form's message field is set and
                            // DoneThread is started instead of showing a dialog here.
                            message = "No valid hardware key found!";
                            DoneThread.Start();
                        }
                        break;

                    case SimulationStateEnum.Running:
                        SimulationModelManager.PauseSimulation( CurrentModel.ModelData.ModelID, false );
                        SetSimulateButtonStates( CurrentModel, SimulationStateEnum.Paused, true );
                        break;

                    case SimulationStateEnum.Paused:
                        SimulationModelManager.StartSimulation( CurrentModel.ModelData.ModelID, false );
                        SetSimulateButtonStates( CurrentModel, SimulationStateEnum.Running, true );
                        break;

                    case SimulationStateEnum.Finished:
                        // A finished run is continued with the same call that resumes a paused
                        // one.
                        SimulationModelManager.StartSimulation( CurrentModel.ModelData.ModelID, false );// We need to restart the simulation here
                        SetSimulateButtonStates( CurrentModel, SimulationStateEnum.Running, true );
                        break;

                    case SimulationStateEnum.Loading:
                        break;
                }
            }
        }

        /// <summary>
        /// Marks CurrentModel as Stopping, asks the manager to stop it, stops and drops the
        /// form-wide Logger, and then unlocks the model's screens. The manager is called before the
        /// unlock, so the screens become editable only after the stop has been requested.
        /// </summary>
        private void StopSimulation()
        {
            SetSimulateButtonStates( CurrentModel, SimulationStateEnum.Stopping, true );
            SimulationModelManager.StopSimulation( CurrentModel.ModelData.ModelID, Guid.Empty );
            if( Logger != null )
            {
                Logger.StopLogging();
                Logger = null;
            }
            UnlockInterface( CurrentModel );
            // The recorder is finished by SimulationFinished, once the stopped run has ended and its results are taken.
        }

        /// <summary>
        /// The state of CurrentModel alone picks the action for all models. If it is Running, every
        /// running model is paused. Otherwise every stopped, finished, initialized or paused model
        /// is started or resumed. Example: with CurrentModel paused and a second model running, the
        /// second model is neither queued nor paused.
        /// </summary>
        private void StartAll()
        {
            SimulationStateEnum state;
            bool res;
            string msg;
            string errors = "";
            List<SimulationModelInfo> modelsToRun;
            lock( SimulationStartLock )
            {
                state = SimulationModelManager.GetSimulationState( CurrentModel.ModelData.ModelID );
                // The list of models taking part in the group action is rebuilt on every call.
                OngoingFunctionModels.Clear();
                switch( state )
                {
                    case SimulationStateEnum.Stopped:
                    case SimulationStateEnum.Initialized:
                    case SimulationStateEnum.Finished:
                    case SimulationStateEnum.Paused:
                        ribbonButtonStartAllSimulations.Enabled = ribbonButtonStartSimulation.Enabled = false;
                        res = CodeUtil.HasFeature( Feature.FeatureEnum.Simulation );
                        if( !res )
                        {
                            res = CodeUtil.HasFeature( Feature.FeatureEnum.SimulationDemo );
                        }
                        if( res )
                        {
                            if( ReportDataHandler == null )
                            {
                                ReportDataHandler = new ReportDataProcessor( NewReportDataAvailable );
                            }
                            modelsToRun = new List<SimulationModelInfo>();
                            for( int i = 0; i < SimulationModelInfoList.Count; i++ )
                            {
                                state = SimulationModelManager.GetSimulationState( SimulationModelInfoList[ i ].ModelData.ModelID );
                                // Only stopped, finished or initialized models are saved,
                                // validated and queued. Paused ones are queued as they are, and
                                // running ones are left out of modelsToRun.
                                if( state == SimulationStateEnum.Stopped || state == SimulationStateEnum.Finished || state == SimulationStateEnum.Initialized )
                                {
                                    SaveDirtyForms( SimulationModelInfoList[ i ] );
                                    if( !SimulationModelInfoList[ i ].ModelData.Validate( out msg ) )
                                    {
                                        errors += string.Format( "Simulation model {0} is not ok. Error:{1}\n", SimulationModelInfoList[ i ].SaveInfo.Savename, msg );
                                    }
                                    else
                                    {
                                        modelsToRun.Add( SimulationModelInfoList[ i ] );
                                    }
                                }
                                else if( state == SimulationStateEnum.Paused )
                                {
                                    modelsToRun.Add( SimulationModelInfoList[ i ] );
                                }
                            }
                            // Invalid models decide the outcome. If every candidate is invalid,
                            // only a warning is shown and dr stays No. If some are valid, the user
                            // chooses, with No as the default. If none are invalid, dr becomes
                            // Yes. Example: three stopped models with one invalid leads to the
                            // Yes/No question.
                            DialogResult dr = DialogResult.No;
                            if( !string.IsNullOrEmpty( errors ) )
                            {
                                if( modelsToRun.Count == 0 )
                                {
                                    MessageBox.Show( "None of the simulations are ok. Error:" + errors, "Simulation validation", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                                }
                                else
                                {
                                    dr = MessageBox.Show( "Not all simulations are ok. Error:" + errors + "\nDo you want to run the simulations which are ok?", "Simulation validation", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2 );
                                }
                            }
                            else
                            {
                                dr = DialogResult.Yes;
                            }
                            if( dr == DialogResult.Yes ) // All models are ok!
                            {
                                AllowAnimation = true;
                                bool useProduction = true;
                                if( Animation )
                                {
                                    useProduction = false;
                                }
                                // OngoingFunction and OngoingFunctionModels describe the group
                                // action in progress. The IDs are added in the same order as
                                // modelsToRun, so the two lists share indexes for the removal in
                                // the catch below.
                                OngoingFunction = Animation ? OngoingFunctionEnum.StartAllWithAnimation : OngoingFunctionEnum.StartAll;
                                for( int i = 0; i < modelsToRun.Count; i++ )
                                {
                                    OngoingFunctionModels.Add( modelsToRun[ i ].ModelData.ModelID );
                                }
                                if( modelsToRun.Count > 0 )
                                {
                                    SetGuiState( GUIControlTypeEnum.SimulationControls, CurrentModel );
                                    ProgressWindow = new ProgressClass( this, 8, "Starting simulation" );
                                    for( int i = 0; i < modelsToRun.Count; i++ )
                                    {
                                        try
                                        {
                                            // Each model's state is read again just before it is
                                            // started or resumed.
                                            state = SimulationModelManager.GetSimulationState( modelsToRun[ i ].ModelData.ModelID );
                                            if( state == SimulationStateEnum.Finished || state == SimulationStateEnum.Stopped || state == SimulationStateEnum.Initialized )
                                            {
                                                modelsToRun[ i ].SimulationStartedAt = DateTime.Now;
                                                var info = new SimulationStartInfo( useProduction, true, Guid.Empty, true );
                                                Guid modelID = SimulationModelManager.StartSimulation( modelsToRun[ i ].ModelData, StartStepCallback, SimulationFinished, info, out msg );
                                                // A Guid.Empty result shows no message here, and
                                                // that model stays in OngoingFunctionModels and
                                                // modelsToRun.
                                                if( !modelID.Equals( Guid.Empty ) )
                                                {
                                                    CreateOutputForms( modelsToRun[ i ] );
                                                    LockInterface( modelsToRun[ i ], LockTypeEnum.NoChanges );
                                                }
                                            }
                                            else if( state == SimulationStateEnum.Paused )
                                            {
                                                SimulationModelManager.StartSimulation( modelsToRun[ i ].ModelData.ModelID, true );
                                            }
                                        }
                                        catch( Exception e )
                                        {
                                            Console.WriteLine( e.Message );
                                            // A model whose start throws is removed from both
                                            // lists at the same index, and i is stepped back.
                                            // Example: if index 1 fails, i drops to 0 and the
                                            // loop's increment brings it back to 1, which now
                                            // holds the model that was at index 2.
                                            OngoingFunctionModels.RemoveAt( i );
                                            modelsToRun.RemoveAt( i-- );
                                            if( ProgressWindow != null )
                                            {
                                                // The progress window is closed at the first
                                                // failure, so the models after it start without one.
                                                ProgressWindow.Close();
                                            }
                                            ProgressWindow = null;
                                        }
                                    }
                                    ProgressWindow = null;
                                    // The animation window is closed only when every queued start
                                    // has thrown.
                                    if( modelsToRun.Count == 0 && AnimationWindow != null )
                                    {
                                        AnimationWindow.Close();
                                    }
                                }
                            }
                            else
                            {
                                SetGuiState( GUIControlTypeEnum.SimulationControls, CurrentModel );
                            }
                        }
                        else
                        {
                            message = "No valid hardware key found!";
                            DoneThread.Start();
                        }
                        break;

                    // Pauses every model that is currently running. The first one found sets
                    // OngoingFunction to PauseAll and updates the GUI state; each of them is then
                    // paused with the flag set to true.
                    case SimulationStateEnum.Running:
                        bool pausingStarted = false;
                        OngoingFunctionModels.Clear();
                        for( int i = 0; i < SimulationModelInfoList.Count; i++ )
                        {
                            state = SimulationModelManager.GetSimulationState( SimulationModelInfoList[ i ].ModelData.ModelID );
                            if( state == SimulationStateEnum.Running )
                            {
                                OngoingFunctionModels.Add( SimulationModelInfoList[ i ].ModelData.ModelID );
                                if( !pausingStarted )
                                {
                                    pausingStarted = true;
                                    OngoingFunction = OngoingFunctionEnum.PauseAll;
                                    SetGuiState( GUIControlTypeEnum.SimulationControls, SimulationModelInfoList[ i ] );
                                }
                                SimulationModelManager.PauseSimulation( SimulationModelInfoList[ i ].ModelData.ModelID, true );
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Stops every model that is running or paused and records each one in
        /// OngoingFunctionModels. The first model found sets OngoingFunction to StopAll and updates
        /// the GUI state. Unlike StartAll, this method does not take SimulationStartLock.
        /// </summary>
        private void StopAll()
        {
            SimulationStateEnum state;
            bool stopStarted = false;
            OngoingFunctionModels.Clear();
            for( int i = 0; i < SimulationModelInfoList.Count; i++ )
            {
                state = SimulationModelManager.GetSimulationState( SimulationModelInfoList[ i ].ModelData.ModelID );
                if( state == SimulationStateEnum.Running || state == SimulationStateEnum.Paused )
                {
                    OngoingFunctionModels.Add( SimulationModelInfoList[ i ].ModelData.ModelID );
                    if( !stopStarted )
                    {
                        stopStarted = true;
                        OngoingFunction = OngoingFunctionEnum.StopAll;
                        SetGuiState( GUIControlTypeEnum.SimulationControls, SimulationModelInfoList[ i ] );
                    }
                    SimulationModelManager.StopSimulation( SimulationModelInfoList[ i ].ModelData.ModelID, Guid.Empty );
                }
            }
        }

        /// <summary>
        /// Clones CurrentModel only while it is locked with NoChanges, the lock set after a
        /// successful start. The clone needs the run to be paused exactly at a report interval
        /// time. Otherwise the user may let the simulator run on to the next interval, and must
        /// then call this again once the simulator has paused.
        /// </summary>
        private void CloneModel()
        {
            if( CurrentModel.InterfaceLocked == LockTypeEnum.NoChanges )
            {
                if( SimulationModelManager.IsSimulationPausedAtReportIntervalTime( CurrentModel.ModelData.ModelID ) )
                {
                    CloneModelAsNewModel( CurrentModel );
                }
                else // The simulator has been paused but not at the report interval time. We need to ask the user if he wants to proceed to the next report time or not.
                {
                    if( MessageBox.Show( "The simulator needs to run until the next report period time before a clone is possible. Do you want this? After the simulator has paused automatically, you can try again.", "Simulation time", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes )
                    {
                        SimulationModelManager.RunSimulationToNextReportInterval( CurrentModel.ModelData.ModelID );
                    }
                }
            }
        }

        /// <summary>
        /// The setter changes nothing unless the value differs, and then swaps the ribbon button
        /// images to match. The start methods read this value to choose useProduction.
        /// </summary>
        private bool Animation
        {
            get
            {
                return animation;
            }
            set
            {
                if( animation != value )
                {
                    animation = value;
                    if( animation )
                    {
                        ribbonButtonAnimation.LargeImage = MineSim.AnimationOn_flat_32x32;
                        ribbonButtonAnimation.SmallImage = MineSim.Animation_flat_16x16;
                    }
                    else
                    {
                        ribbonButtonAnimation.LargeImage = MineSim.AnimationOff_flat_32x32;
                        ribbonButtonAnimation.SmallImage = MineSim.AnimationOff_flat_16x16;
                    }
                }
            }
        }

        #region Customer Specific properties

        /// <summary>
        /// Maps each level to AllowSeveralSimulations, UseDockableControls and the manager's
        /// SimulationCapability. Only TabsMultipleSimulations allows several simulations at once.
        /// Assigning the value the field already holds skips the switch, so these settings change
        /// only when the level changes.
        /// </summary>
        private FunctionalityLevelEnum FunctionalityLevel
        {
            get
            {
                return functionalityLevel;
            }
            set
            {
                if( functionalityLevel != value )
                {
                    functionalityLevel = value;
                    switch( functionalityLevel )
                    {
                        case FunctionalityLevelEnum.Basic:
                            AllowSeveralSimulations = false;
                            UseDockableControls = false;
                            SimulationModelManager.SimulationCapability = SimulationModelManager.SimulationModeEnum.OneSimulationOfSeveralModels;
                            break;

                        case FunctionalityLevelEnum.TabsSingleSimulation:
                            AllowSeveralSimulations = false;
                            UseDockableControls = true;
                            SimulationModelManager.SimulationCapability = SimulationModelManager.SimulationModeEnum.OneSimulationOfSeveralModels;
                            break;

                        case FunctionalityLevelEnum.TabsMultipleSimulations:
                            AllowSeveralSimulations = true;
                            UseDockableControls = true;
                            SimulationModelManager.SimulationCapability = SimulationModelManager.SimulationModeEnum.SeveralSimulationsOfSeveralModels;
                            break;
                    }
                }
            }
        }
        #endregion Customer Specific properties

        /// <summary>
        /// Opens the load dialog for CurrentModel.
        /// </summary>
        private void OnLoadModel( object sender, C1.Win.C1Command.ClickEventArgs e )
        {
            LoadDialog( CurrentModel );
        }

        /// <summary>
        /// Resize events are taken here and cause no action.
        /// </summary>
        private void MainForm_Resize( object sender, EventArgs e )
        {
        }
    }
}
