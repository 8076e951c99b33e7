/*
 * Handles MainForm's ribbon commands and holds the form's shared static settings and nested helper
 * types. Several click handlers open a modal dialog and act only when it returns OK, then update
 * the current model, its planning sub-screen or the stored application settings. Handlers that
 * change the layout find the planning sub-screen by scanning the current model's
 * SubScreensForSimulation for FormType Planning, then call UpdateData on it so the view follows
 * the change. The nested helpers handle work that runs beside the UI thread: ReportDataProcessor
 * passes queued report requests to a worker thread, and ProgressClass and ProgressWindowMulti show
 * progress windows for long jobs.
 */
using C1.Win.C1Command;
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using log4net;
using MineSimulator.Controls;
using MineSimulator.Dialog_boxes;
using MineSimulator.Forms;
using MultiThreadControl;
using SimCore;
using SimDataStorage;
using SyvoLia;
using SyvoLia.Baseclasses;
using SyvoLia.WorkManagement;
using SimStat;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection.Emit;
using System.Resources;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;

namespace MineSimulator
{
  public partial class MainForm : C1RibbonForm, IWorkManagerHost
  {
    public static Color ColorDifferent = Color.LightBlue;
    public static SyvoLiaConfig Settings = new SyvoLiaConfig();
    /// <summary>
    /// Bit flags; the logging calls below write only when the HighLevel bit is set, so removing
    /// that bit silences them while Warning and Server stay set.
    /// </summary>
    public static SyvoLia.Baseclasses.DebugLevelEnum DebugLevel = SyvoLia.Baseclasses.DebugLevelEnum.Warning | SyvoLia.Baseclasses.DebugLevelEnum.Server | SyvoLia.Baseclasses.DebugLevelEnum.HighLevel;
    public static C1.Win.C1Command.VisualStyle VisualStyleToUse = C1.Win.C1Command.VisualStyle.VS2010;
    public static C1.Win.C1Ribbon.VisualStyle VisualStyleRibbon = C1.Win.C1Ribbon.VisualStyle.VS2010;
    public static ILog _logger = LogManager.GetLogger(typeof (MainForm));
    public static Form ToolWindow = null;
    internal static List<IWorkManager> WorkManagerPlugins = null;
    /// <summary>
    /// Sixteen colors looked up by position; entry 0 is Color.Empty, and some entries repeat the
    /// same value, for example positions 3 and 6 are both black.
    /// </summary>
    public static Color[] VehicleActivityColors = new Color[16]
    {
      Color.Empty,
      Color.FromArgb(194, 222, 239),
      Color.FromArgb(0, 153, 204),
      Color.FromArgb(0, 0, 0),
      Color.FromArgb(243, 208, 0),
      Color.FromArgb(150, 150, 154),
      Color.FromArgb(0, 0, 0),
      Color.FromArgb(205, 207, 209),
      Color.FromArgb(243, 208, 200),
      Color.FromArgb(24, 216, 105),
      Color.FromArgb(90, 50, 183),
      Color.FromArgb(byte.MaxValue, 50, 183),
      Color.FromArgb(40, 50, 183),
      Color.FromArgb(183, 50, 183),
      Color.FromArgb(90, 50, 183),
      Color.FromArgb(byte.MaxValue, 50, 183)
    };

    /// <summary>
    /// Nothing happens unless the dialog returns OK and reports a change. Models are closed only
    /// when the stored database location differs from the one currently open or none is open.
    /// </summary>
    private void ribbonButtonDatabase_Click(object sender, EventArgs e)
    {
      SettingsForm settingsForm = new SettingsForm();
      if (settingsForm.ShowDialog((IWin32Window) this) != DialogResult.OK || !settingsForm.Dirty)
        return;
      // Filled by InitializeDatabase and shown to the user only when initialization fails.
      string error = "";
      if (DataStorage.CurrentDataBase.DataBase != SyvoLiaSettings.Default.DatabaseLocation || !DataStorage.Instance.Initialized)
      {
        if (MainForm.DebugLevel != SyvoLia.Baseclasses.DebugLevelEnum.None && (MainForm.DebugLevel & SyvoLia.Baseclasses.DebugLevelEnum.HighLevel) != SyvoLia.Baseclasses.DebugLevelEnum.None)
          MainForm._logger.InfoFormat("New database selected. Start to close all open models!");
        // Closes every model after the first; the loop ends only because each CloseModel call
        // removes its entry, so index 1 keeps naming the next model to close. With three models
        // open, entry 1 is closed twice and the model at index 0 remains.
        while (this.SimulationModelInfoList.Count > 1)
          this.CloseModel(this.SimulationModelInfoList[1]);
        if (MainForm.DebugLevel != SyvoLia.Baseclasses.DebugLevelEnum.None && (MainForm.DebugLevel & SyvoLia.Baseclasses.DebugLevelEnum.HighLevel) != SyvoLia.Baseclasses.DebugLevelEnum.None)
          MainForm._logger.InfoFormat("Closed all models. Close current model");
        // The model at index 0 is closed last, after all others are gone.
        this.CloseModel(this.SimulationModelInfoList[0]);
        if (MainForm.DebugLevel != SyvoLia.Baseclasses.DebugLevelEnum.None && (MainForm.DebugLevel & SyvoLia.Baseclasses.DebugLevelEnum.HighLevel) != SyvoLia.Baseclasses.DebugLevelEnum.None)
          MainForm._logger.InfoFormat("All model closed. Initialize new database", (object) Simulator.Instance.State);
        if (this.InitializeDatabase(out error))
        {
          if (MainForm.DebugLevel != SyvoLia.Baseclasses.DebugLevelEnum.None && (MainForm.DebugLevel & SyvoLia.Baseclasses.DebugLevelEnum.HighLevel) != SyvoLia.Baseclasses.DebugLevelEnum.None)
            MainForm._logger.InfoFormat("New database initialized. Reset input tabs");
          // Reached only after a successful switch; every input-type sub-screen of the current
          // model then has its Dirty flag cleared, while other sub-screens keep theirs.
          this.DisableInterface(false);
          for (int index = 0; index < this.CurrentModel.SubScreensForSimulation.Count; ++index)
          {
            if (this.CurrentModel.SubScreensForSimulation[index].SubScreenType == SubScreenBase.SubScreenTypeEnum.In)
              this.CurrentModel.SubScreensForSimulation[index].Dirty = false;
          }
        }
        else
          MessageBox.Show("Could not initialize new database. Error:" + error, "Database init", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        // Logged after both the success and the failure path.
        if (MainForm.DebugLevel != SyvoLia.Baseclasses.DebugLevelEnum.None && (MainForm.DebugLevel & SyvoLia.Baseclasses.DebugLevelEnum.HighLevel) != SyvoLia.Baseclasses.DebugLevelEnum.None)
          MainForm._logger.InfoFormat("New database initialized");
      }
    }

    private void ribbonButtonLogging_Click(object sender, EventArgs e)
    {
      List<LogField> logFields = new List<LogField>();
      // The six log fields offered to the settings dialog, in this order.
      LogField.LogFieldTypeEnum[] fieldTypes = new LogField.LogFieldTypeEnum[]
      {
        LogField.LogFieldTypeEnum.Date,
        LogField.LogFieldTypeEnum.SimDate,
        LogField.LogFieldTypeEnum.VehiclePos,
        LogField.LogFieldTypeEnum.VehicleName,
        LogField.LogFieldTypeEnum.VehicleStatePrimary,
        LogField.LogFieldTypeEnum.VehicleStateSecondary
      };
      foreach (LogField.LogFieldTypeEnum fieldType in fieldTypes)
        logFields.Add(new LogField(fieldType));
      LogSettingsForm logSettingsForm = new LogSettingsForm(this.LogSetting, logFields);
      if (logSettingsForm.ShowDialog((IWin32Window) this) != DialogResult.OK || !logSettingsForm.Dirty)
        return;
      // Assigned before serialization, so the in-memory setting changes even if saving below
      // fails.
      this.LogSetting = logSettingsForm.LogConfigurations;
      BinaryFormatter binaryFormatter = new BinaryFormatter();
      MemoryStream memoryStream = null;
      try
      {
        memoryStream = new MemoryStream();
        binaryFormatter.Serialize((Stream) memoryStream, (object) this.LogSetting);
        // GetBuffer returns the stream's whole internal buffer, which can be longer than the
        // written data; only the first Length bytes are copied, so 300 serialized bytes in a
        // 512-byte buffer give a 300-byte array.
        byte[] buffer = memoryStream.GetBuffer();
        byte[] data = new byte[memoryStream.Length];
        Array.Copy((Array) buffer, (Array) data, memoryStream.Length);
        memoryStream.Close();
        // Stored as a Base64 string in the application settings, then saved.
        SyvoLiaSettings.Default.LogSettings = Convert.ToBase64String(data, 0, data.Length);
        SyvoLiaSettings.Default.Save();
      }
      catch (Exception)
      {
        // Any serialization or save error is swallowed here, and the stored setting keeps its
        // previous value.
        if (memoryStream != null && memoryStream.CanRead)
          memoryStream.Close();
      }
    }

    private void ribbonButtonCompactDatabase_Click(object sender, EventArgs e)
    {
      if (MessageBox.Show("Are you sure you want to compress the current database?", "Compress database", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
        return;
      string message;
      // Compacts the file named in the settings rather than a handle to the open database; a
      // failure is shown with the message the call returns.
      if (!DataStorage.Instance.CompactAccessDB(SyvoLiaSettings.Default.DatabaseLocation, out message))
        MessageBox.Show("Error:" + message, "Compress error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
    }

    private void ribbonButtonProperties_Click(object sender, EventArgs e)
    {
      this.FileProperties(this.CurrentModel);
    }

    private void ribbonButtonComments_Click(object sender, EventArgs e)
    {
      CommentsForm commentsForm = new CommentsForm(this.CurrentModel.ModelData);
      // The model is flagged as unsaved only when the dialog returns OK and reports a change.
      if (commentsForm.ShowDialog((IWin32Window) this) != DialogResult.OK || !commentsForm.Dirty)
        return;
      this.CurrentModel.Dirty = true;
    }

    private void ribbonButtonLicenseInfo_Click(object sender, EventArgs e)
    {
      LicenseForm licenseForm = new LicenseForm(null, DateTime.MaxValue);
      licenseForm.ShowDialog((IWin32Window) this);
    }

    private void ribbonButtonRequestSupport_Click(object sender, EventArgs e)
    {
      try
      {
        // Outlook is checked before the form opens; any exception from the check or the form ends
        // in the same error box.
        if (!OutlookMail.IsOutlookInstalled())
        {
          MessageBox.Show("No outlook is installed. This function requires that outlook 2003 or later is installed!", "Outlook mail", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        else
        {
          RequestSupportForm requestSupportForm = new RequestSupportForm(this.CurrentModel);
          if (requestSupportForm.ShowDialog((IWin32Window) this) != DialogResult.OK)
            return;
          requestSupportForm.Close();
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show("Error when communicating with outlook. Outlook 2003 or later is required for this function to work.", "Outlook mail", MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
    }

    private void ribbonButtonAbout_Click(object sender, EventArgs e)
    {
      AboutBox.ShowAboutBox(this);
    }

    private void ribbonButtonUseRealProductionLength_Click(object sender, EventArgs e)
    {
      // The toggle's pressed state chooses between recalculating production distances, called with
      // a null section, and resetting the production length of each section in the layout's list;
      // both branches then refresh the planning screen.
      if (this.ribbonButtonUseRealProductionLength.Pressed)
      {
        this.CurrentModel.ModelData.Layout.CalculateProductionDistances((SectionData) null);
        int index = 0;
        // Steps to the first sub-screen whose FormType is Planning and casts it to PlanningForm;
        // the handlers below use the same search.
        while (index < this.CurrentModel.SubScreensForSimulation.Count && this.CurrentModel.SubScreensForSimulation[index].FormType != SubScreenBase.FormTypeEnum.Planning)
          ++index;
        ((PlanningForm) this.CurrentModel.SubScreensForSimulation[index]).UpdateData();
      }
      else
      {
        List<SectionData> sectionList = this.CurrentModel.ModelData.Layout.GetSectionList();
        this.CurrentModel.ModelData.Layout.ResetProductionLength(sectionList);
        int index = 0;
        while (index < this.CurrentModel.SubScreensForSimulation.Count && this.CurrentModel.SubScreensForSimulation[index].FormType != SubScreenBase.FormTypeEnum.Planning)
          ++index;
        ((PlanningForm) this.CurrentModel.SubScreensForSimulation[index]).UpdateData();
      }
      // Refreshes the ModelOptions group of ribbon controls for the current model.
      this.SetGuiState(MainForm.GUIControlTypeEnum.ModelOptions, this.CurrentModel);
    }

    private void ribbonButtonControllerObjects_Click(object sender, EventArgs e)
    {
      this.ShowForm(SubScreenBase.FormTypeEnum.ControllerObjects);
    }

    private void comboboxControlHost1_SelectedIndexChanged(object sender, EventArgs e)
    {
      // SelectedIndex is -1 when nothing is selected.
      if (this.comboboxControlHost1.Combobox.SelectedIndex < 0)
        return;
      SimulationModelInfo selectedItem = (SimulationModelInfo) this.comboboxControlHost1.Combobox.SelectedItem;
      // Selecting the model already shown does nothing; models are compared by ModelID, not by
      // reference.
      if (this.CurrentModel.ModelData.ModelID.Equals(selectedItem.ModelData.ModelID))
        return;
      this.ShowModel(selectedItem);
    }

    private void ribbonButtonStartAllSimulations_Click(object sender, EventArgs e)
    {
      this.StartAll();
    }

    private void ribbonButtonStopAll_Click(object sender, EventArgs e)
    {
      this.StopAll();
    }

    private void ribbonButtonCloneModel_Click(object sender, EventArgs e)
    {
      this.CloneModel();
    }

    private void ribbonButtonRandomizeStartActivties_Click(object sender, EventArgs e)
    {
      this.CurrentModel.ModelData.Layout.SetRandomStartActivity();
      int index = 0;
      while (index < this.CurrentModel.SubScreensForSimulation.Count && this.CurrentModel.SubScreensForSimulation[index].FormType != SubScreenBase.FormTypeEnum.Planning)
        ++index;
      ((PlanningForm) this.CurrentModel.SubScreensForSimulation[index]).UpdateData();
    }

    private void ribbonButtonDetailedAmountStatistics_Click(object sender, EventArgs e)
    {
      // Created on first use so the dialog always has settings to edit.
      if (this.CurrentModel.ModelData.LoadingTransportStatInfo == null)
        this.CurrentModel.ModelData.LoadingTransportStatInfo = new LoadingTransportStatCollectorInfo();
      LoadingTransportStatForm loadingTransportStatForm = new LoadingTransportStatForm(this.CurrentModel.ModelData.LoadingTransportStatInfo);
      if (loadingTransportStatForm.ShowDialog((IWin32Window) this) != DialogResult.OK)
        return;
      // On OK the dialog's StatInfo replaces the stored object, with no Dirty check and without
      // flagging the model as changed.
      this.CurrentModel.ModelData.LoadingTransportStatInfo = loadingTransportStatForm.StatInfo;
    }

    private void OnDisplayOption_PressedChanged(object sender, EventArgs e)
    {
      RibbonToggleButton ribbonToggleButton = (RibbonToggleButton) sender;
      // The active-headings toggle only shows a message; every other display toggle holds its
      // LayoutDisplayModeEnum value as an integer in Tag.
      if (ribbonToggleButton == (RibbonItem) this.ribbonButtonDisplayOptionActiveHeadings)
      {
        MessageBox.Show("Feature not implemented yet!");
      }
      else
      {
        // PressedChanged also fires when a toggle is released; only a press switches the display
        // mode.
        if (!ribbonToggleButton.Pressed)
          return;
        LayoutDisplayModeEnum layoutDisplayModeEnum = (LayoutDisplayModeEnum) Convert.ToInt32(((RibbonItem) ribbonToggleButton).Tag);
        int index = 0;
        while (index < this.CurrentModel.SubScreensForSimulation.Count && this.CurrentModel.SubScreensForSimulation[index].FormType != SubScreenBase.FormTypeEnum.Planning)
          ++index;
        PlanningForm planningForm = (PlanningForm) this.CurrentModel.SubScreensForSimulation[index];
        planningForm.SetLayoutDisplayMode(layoutDisplayModeEnum);
        this.SetGuiState(MainForm.GUIControlTypeEnum.DisplayOptions, this.CurrentModel);
      }
    }

    private void ribbonButtonCloseModel_Click(object sender, EventArgs e)
    {
      SimulationModelInfo selectedItem = (SimulationModelInfo) this.comboboxControlHost1.Combobox.SelectedItem;
      // Any non-zero result from the dirty check stops the close and leaves the model open.
      if (this.CheckIfDirtyAndSave(selectedItem, true) != 0)
        return;
      this.CloseModel(selectedItem);
    }

    public static Control GetFocusedControl() {
      // Control.FromHandle returns null when the focused window is not a WinForms control of this
      // process.
      return Control.FromHandle(MainForm.GetFocus());
    }

    private void comboboxShowByAttributeColor_SelectedIndexChanged(object sender, EventArgs e) {
      if (this.comboboxShowByAttributeColor.SelectedIndex < 0)
        return;
      this.ShowLayoutWithAttributeColours((AttributeDefinition) this.comboboxShowByAttributeColor.SelectedItem);
    }

    private enum ImportExportFormatEnum
    {
      Inputs,
      Sequence,
      Results,
      WithSelections,
    }

    private enum MultipleSimulationsDisplayModeEnum
    {
      Single,
      Tabs,
    }

    private enum GUIControlTypeEnum
    {
      All,
      SimulationControls,
      ModelOptions,
      DisplayOptions,
    }

    private enum FunctionalityLevelEnum
    {
      Basic,
      TabsSingleSimulation,
      TabsMultipleSimulations,
    }

    private delegate void LoadDelegate();

    private delegate void LoadDelegateSubScreen();

    private delegate void NewResultValueDelegate(int period);

    private delegate void NewResultsDelegate(SimulationModelInfo modelInfo);

    private delegate void NewSimulationDelegate(Guid simulationID, string modelName);

    private delegate void SetGuiControlStateDelegate(MainForm.GUIControlTypeEnum type, SimulationModelInfo modelInfo);

    private delegate void SetSimulateButtonStatesDelegate(SimulationModelInfo modelInfo, SyvoLia.Baseclasses.SimulationStateEnum status, bool doCallback);

    public delegate void ShowScreenDelegate(string ScreenName);

    public delegate void SimulationNewLogEntryDelegate(Guid simulationID, double simTime, SyvoLia.Baseclasses.MessageTypeEnum eventType, string message);

    private delegate void SimulationStatusChangedDelegate(Guid simulationID, SimDataStorage.ClientStatusEnum status, DateTime simulationTime, string info, string extra);

    private delegate void ThreadDelegate(UpdateEnum what, string text);

    /// <summary>
    /// Hands report requests from any thread to a callback on its own worker thread, which starts
    /// in the constructor and runs until Close aborts it.
    /// </summary>
    private class ReportDataProcessor {
      /// <summary>
      /// Guards RequestList between the callers of AddNewDataRequest and the worker.
      /// </summary>
      private object LockObject = new object();
      private List<MainForm.ReportDataProcessor.DataInfo> RequestList = new List<MainForm.ReportDataProcessor.DataInfo>();
      /// <summary>
      /// Set by AddNewDataRequest to wake the worker; the worker resets it by hand.
      /// </summary>
      private ManualResetEvent mre = new ManualResetEvent(false);
      public MainForm.ReportDataProcessor.NewReportDataAvilable NewReportDataAvailableCallback;
      private Thread th;
      private bool Quit;

      public ReportDataProcessor(MainForm.ReportDataProcessor.NewReportDataAvilable callback) {
        this.NewReportDataAvailableCallback = callback;
        this.th = new Thread(new ThreadStart(this.ProcessThread));
        this.th.Start();
      }

      /// <summary>
      /// Queues under the lock, then sets the event outside it to wake the worker.
      /// </summary>
      public void AddNewDataRequest(int period, Guid modelID) {
        lock (this.LockObject)
          this.RequestList.Add(new MainForm.ReportDataProcessor.DataInfo(period, modelID));
        this.mre.Set();
      }

      private void ProcessThread() {
        MainForm.ReportDataProcessor.DataInfo dataInfo = null;
        while (!this.Quit) {
          this.mre.WaitOne();
          // Reset before draining, so a request added after this point sets the event again and is
          // not lost.
          this.mre.Reset();
          if (!this.Quit) {
            lock (this.LockObject) {
              // Empties the queue but keeps only the last entry; with requests for periods 1, 2
              // and 3 pending, only period 3 and its model reach the callback.
              while (this.RequestList.Count > 0) {
                dataInfo = this.RequestList[0];
                this.RequestList.RemoveAt(0);
              }
            }
            // The callback runs on the worker thread and outside the lock, so handlers that touch
            // controls must marshal to the UI thread.
            if (this.NewReportDataAvailableCallback != null)
              this.NewReportDataAvailableCallback(dataInfo.ModelID, dataInfo.Period);
          }
          // Sets the event again when requests arrived during the callback, so the next pass takes
          // them without waiting.
          if (this.RequestList.Count > 0)
            this.mre.Set();
        }
      }

      /// <summary>
      /// Calling Close twice does nothing the second time, because th is null after the first call.
      /// </summary>
      public void Close() {
        if (this.th != null)
          this.th.Abort();
        this.th = null;
      }

      private class DataInfo {
        public int Period;
        public Guid ModelID;

        public DataInfo(int period, Guid modelID) {
          this.Period = period;
          this.ModelID = modelID;
        }
      }

      public delegate void NewReportDataAvilable(Guid modelID, int period);
    }

    private delegate void SimulationModelInfoDelegate(SimulationModelInfo modelInfo);

    private class PrintInformation
    {
      /// <summary>
      /// Page numbering starts at 1.
      /// </summary>
      public int CurrentPrintPage = 1;
      public int PagesPeriods;
      public double SectionSummaryAdjustment;
      public int TotalSectionSummaryWidth;
      public int StartXSectionSummary;
      public SolidBrush PrintBrush;
      public Font PrintFont;
      public Font CaptionFont;
      public Pen LinePen;
      public Pen BoldLinePen;
      public PrintReportDialog.ReportInfo ReportInformation;
      public string[] SectionSummaryCaptions;
      public int[] SectionSummaryXpos;
      public int[] SectionSummaryWidth;

      /// <summary>
      /// Both pens draw with the same black brush, one at width 1 and one at width 2.
      /// </summary>
      public PrintInformation() {
        this.PrintBrush = new SolidBrush(Color.Black);
        this.LinePen = new Pen((Brush) this.PrintBrush, 1f);
        this.BoldLinePen = new Pen((Brush) this.PrintBrush, 2f);
      }

      public enum SummaryType
      {
        DevDistance,
        Rounds,
        Ore,
        Waste,
        Total,
      }
    }

    /// <summary>
    /// Shows a topmost ProgressForm and runs a helper thread that blocks on mre until progress
    /// completes or the dialog is closed; DoStep and Close wake it.
    /// </summary>
    private class ProgressClass {
      private string Caption;
      private ProgressForm ProgressDialog;
      private ManualResetEvent mre = new ManualResetEvent(false);

      public ProgressClass(IWin32Window owner, int maximum, string caption) {
        this.Caption = caption;
        this.ProgressDialog = new ProgressForm(this.Caption);
        this.ProgressDialog.TopMost = true;
        this.ProgressDialog.Show(owner);
        new Thread(new ThreadStart(this.ProgressThread)) {
          Priority = ThreadPriority.AboveNormal
        }.Start();
      }

      /// <summary>
      /// A zero maximum leaves the dialog's Maximum unchanged, and a negative current reports the
      /// step as complete, so DoStep(10, -1, text) becomes SetStep(10, 10, text).
      /// </summary>
      public void DoStep(int maximum, int current, string text) {
        try {
          if (this.ProgressDialog != null) {
            if (maximum != 0 && this.ProgressDialog.Maximum != maximum)
              this.ProgressDialog.Maximum = maximum;
            if (this.ProgressDialog != null) {
              if (current < 0)
                this.ProgressDialog.SetStep(maximum, maximum, text);
              else
                this.ProgressDialog.SetStep(maximum, current, text);
            }
            // Pumps pending UI messages so the dialog repaints while the caller keeps the UI
            // thread busy.
            Application.DoEvents();
            // Wakes ProgressThread so it checks again whether progress has finished.
            this.mre.Set();
            // Once the value reaches Maximum the dialog is closed and released; later DoStep calls
            // then do nothing.
            if (this.ProgressDialog.CurrentValue >= this.ProgressDialog.Maximum) {
              this.ProgressDialog.Close();
              this.ProgressDialog = null;
            }
          }
        }
        catch (Exception ex) {
          // Errors during an update are written to the console and not passed to the caller.
          Console.WriteLine(ex.Message);
        }
      }

      private void ProgressThread() {
        Application.DoEvents();
        while (true) {
          // Copied to a local so the null check and the property reads see the same instance while
          // DoStep or Close may set the field to null.
          ProgressForm dialog = this.ProgressDialog;
          if (dialog == null || dialog.CurrentValue >= dialog.Maximum)
            break;
          // Blocks until DoStep or Close signals, then resets to wait for the next signal.
          this.mre.WaitOne();
          this.mre.Reset();
        }
      }

      /// <summary>
      /// Returns early when DoStep has already closed the dialog; otherwise closes it and signals
      /// mre so ProgressThread sees null and exits.
      /// </summary>
      public void Close() {
        if (this.ProgressDialog == null)
          return;
        this.ProgressDialog.Close();
        this.ProgressDialog = null;
        this.mre.Set();
      }
    }

    /// <summary>
    /// A tool window that hosts a ThreadContainer of jobs; it closes itself when the container
    /// reports all jobs done, and the next AddTask builds a new one.
    /// </summary>
    private class ProgressWindowMulti
    {
      private Form form;
      private ThreadContainer threadContainer;
      private IWin32Window Owner;

      public ProgressWindowMulti(IWin32Window owner)
      {
        this.Owner = owner;
        this.CreateForm();
      }

      private void threadContainer_AllJobsDoneEvent()
      {
        // Unsubscribes before the container is dropped so this handler does not stay attached to
        // the discarded instance.
        this.threadContainer.AllJobsDoneEvent -= new ThreadContainer.AllJobsDoneDelegate(this.threadContainer_AllJobsDoneEvent);
        this.form.Close();
        this.form = null;
        this.threadContainer = null;
      }

      private void CreateForm()
      {
        this.form = new Form();
        this.form.FormBorderStyle = FormBorderStyle.FixedToolWindow;
        this.form.SizeChanged += new EventHandler(this.form_SizeChanged);
        this.threadContainer = new ThreadContainer();
        this.form.Controls.Add((Control) this.threadContainer);
        this.form.Show(this.Owner);
        this.threadContainer.AllJobsDoneEvent += new ThreadContainer.AllJobsDoneDelegate(this.threadContainer_AllJobsDoneEvent);
      }

      private void form_SizeChanged(object sender, EventArgs e)
      {
        // Keeps the client area matched to the container, undoing any resize of the window.
        this.form.ClientSize = this.threadContainer.Size;
      }

      public void AddTask(string name, JobStartArgs jobStartArgs, JobCompletedDelegate jobCompleteCallback)
      {
        if (this.form == null)
          this.CreateForm();
        this.threadContainer.AddTask(name, jobStartArgs, jobCompleteCallback);
        // Fits the window to the container's size after each added task.
        this.form.ClientSize = this.threadContainer.Size;
      }

      /// <summary>
      /// Bundles the start delegate and its arguments with caller data and an ID into JobStartArgs,
      /// ready for AddTask.
      /// </summary>
      public JobStartArgs CreateJobInfo(JobStartArgs.StartProcessDelegate startProcess, object[] arguments, object userData, Guid userId)
      {
        return new JobStartArgs(startProcess, arguments)
        {
          UserData = userData,
          UserID = userId
        };
      }
    }

    public class SyvoLiaConfig
    {
      public int LicenseExpireWarningLimit = 21;
    }

    public class test
    {
      public int Interval;
      public int Count;

      public test(int interval)
      {
        this.Interval = interval;
        this.Count = 1;
      }
    }
  }
}
