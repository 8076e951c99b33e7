using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using MineSimulator.Forms;
using SimDataStorage;
using SyvoLia;
using SyvoLia.Baseclasses;
using SyvoLia.WorkManagement;
using SimBasics;

namespace MineSimulator
{
  public partial class MainForm
  {
    private enum ScreenAreaToUse
    {
      Content,
    }

    private OngoingFunctionEnum OngoingFunction = OngoingFunctionEnum.None;
    private List<Guid> OngoingFunctionModels = new List<Guid>();
    private string StatusMessage = "";
    private Thread DoneThread;
    private LogSettings LogSetting = new LogSettings();
    private ProgressClass ProgressWindow;
    private PrintInformation PrintInfo;
    private SyvoLia.Baseclasses.SimulationStateEnum lastSimState;
    private bool FinishInProgress = false;
    private bool MainTabsCreated = false;
    private object SimulationStartLock = new object();
    private ManualResetEvent mre = new ManualResetEvent(false);
    private bool animation = true;
    private FunctionalityLevelEnum functionalityLevel = FunctionalityLevelEnum.Basic;
    private LogHandler Logger;
    internal static CultureInfo culture = CultureInfo.CurrentCulture;

    /// <summary>
    /// A cause that holds up a heading or station, with the simulated time it has lasted.
    /// </summary>
    private class StatusInfo
    {
      public double Time;
      public string Info;

      public StatusInfo(double time, string info)
      {
        Time = time;
        Info = info;
      }
    }

    /// <summary>
    /// The handle of the control with the keyboard focus in the active form (user32 is not there under Mono).
    /// </summary>
    private static IntPtr GetFocus()
    {
      Control focused = Form.ActiveForm ?? Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.ContainsFocus);
      while (focused is ContainerControl && ((ContainerControl)focused).ActiveControl != null)
      {
        focused = ((ContainerControl)focused).ActiveControl;
      }
      return focused == null ? IntPtr.Zero : focused.Handle;
    }

    /// <summary>
    /// Without a licence the window only reports it (ThreadDone) and the process ends.
    /// </summary>
    public MainForm()
    {
      InitializeComponent();
      DoneThread = new Thread(new ThreadStart(ThreadDone));
      try
      {
        CodeSupport.CodeUtil.Login();
        InitOK = true;
      }
      catch (CodeSupport.SecurityException ex)
      {
        message = ex.Message;
        DoneThread.Start();
        return;
      }

      FunctionalityLevel = FunctionalityLevelEnum.TabsSingleSimulation;
      rm = MineSim.ResourceManager;
      SimulationModelInfoList = new List<SimulationModelInfo>();
      if (!UseDockableControls)
      {
        SubTabs = new TabControl[] { new TabControl() };
      }
      string error;
      if (!InitializeDatabase(out error))
      {
        _logger.ErrorFormat("Could not initialize the database. Error:{0}", error);
        return;
      }
      LoadWorkManagerPlugins();
      LoadLogSettings();
      Simulator.SimulationStateChangedEvent += Simulator_SimulationStateChangedEvent;
      SimulationModelManager.SimulationReadyEvent += SimulationReadyEvent;
      doLoadEvent = true;
    }

    /// <summary>
    /// Shows the simulated date in the status bar once a second while the simulator runs.
    /// </summary>
    private void TimeCounter()
    {
      ThreadDelegate d = new ThreadDelegate(UpdateStatusBar);
      while (true)
      {
        Thread.Sleep(1000);
        if (Simulator.Instance.State == SyvoLia.Baseclasses.SimulationStateEnum.Running && IsHandleCreated)
        {
          BeginInvoke(d, UpdateEnum.Status2, Simulator.Instance.CurrentSimulationDate.ToString(culture));
        }
      }
    }

    /// <summary>
    /// The end of a run: logging and recording stop, the model is unlocked and a run that ended in error says why.
    /// </summary>
    private void SimulationFinished(SimulationFinishStateEnum simState, Guid simulationID, bool runningOnClient, string error)
    {
      if (InvokeRequired)
      {
        BeginInvoke(new SimulationModelManager.SimulationFinishedDelegate(SimulationFinished), simState, simulationID, runningOnClient, error);
        return;
      }
      if (Logger != null)
      {
        Logger.StopLogging();
        Logger = null;
      }
      if (simRecorder != null)
      {
        simRecorder.SimFinished(false);
        simRecorder.Dispose();
        simRecorder = null;
      }
      ModelDataHolder modelData = SimulationModelManager.GetModelDataFromSimulationID(simulationID);
      SimulationModelInfo modelInfo = SimulationModelInfoList.Find(s => modelData != null && s.ModelData.ModelID.Equals(modelData.ModelID));
      if (modelInfo != null)
      {
        UnlockInterface(modelInfo);
        SetSimulateButtonStates(modelInfo, SyvoLia.Baseclasses.SimulationStateEnum.Finished, true);
        if (simState == SimulationFinishStateEnum.OK)
        {
          LoadNewResults(modelInfo);
        }
      }
      if (simState == SimulationFinishStateEnum.Error)
      {
        MessageDialog.Show(this, error, "Simulation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }

    /// <summary>
    /// Creates one of each public work manager type in the plug-in assemblies beside the exe
    /// and adds its ribbon group to the settings tab.
    /// </summary>
    private void LoadWorkManagerPlugins()
    {
      WorkManagerPlugins = new List<IWorkManager>();
      foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
      {
        Type[] types;
        try
        {
          types = Assembly.LoadFrom(file).GetExportedTypes();
        }
        catch (Exception ex)
        {
          _logger.DebugFormat("No plugin types read from {0}. Error:{1}", file, ex.Message);
          continue;
        }
        foreach (Type type in types)
        {
          if (type.IsAbstract || !typeof(IWorkManager).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
            continue;
          try
          {
            IWorkManager plugin = (IWorkManager)Activator.CreateInstance(type);
            WorkManagerPlugins.Add(plugin);
            RibbonGroup group = plugin.GetRibbonGroup() as RibbonGroup;
            if (group != null)
              ribbonTabSettings.Groups.Add(group);
          }
          catch (Exception ex)
          {
            _logger.ErrorFormat("Could not load work manager plugin {0}. Error:{1}", type.FullName, ex.Message);
          }
        }
      }
    }

    #region IWorkManagerHost Members
    public void SaveSettings(string moduleId, string settingId, byte[] data)
    {
      SetRegistryValue(RegKey, moduleId, settingId, data);
    }

    public byte[] ReadSettings(string moduleId, string settingId)
    {
      return GetRegistryValue(RegKey, moduleId, settingId) as byte[];
    }
    #endregion

    /// <summary>
    /// A value under HKEY_CURRENT_USER, or null when the key or value is missing.
    /// </summary>
    protected object GetRegistryValue(string regRoot, string subKey, string valueName)
    {
      string key = subKey == null ? regRoot : regRoot + "\\" + subKey;
      using (Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key))
      {
        return regkey == null ? null : regkey.GetValue(valueName);
      }
    }

    /// <summary>
    /// Opens the database the settings name and a new model on it as the current model.
    /// </summary>
    private bool InitializeDatabase(out string error)
    {
      error = "";
      // A database chosen in the settings dialog replaces the open one (or is tried again when none is open).
      if (SyvoLiaSettings.Default.DatabaseLocation != "" && (DataStorage.CurrentDataBase == null || !DataStorage.Instance.Initialized ||
        DataStorage.CurrentDataBase.DataBase != SyvoLiaSettings.Default.DatabaseLocation))
      {
        DataStorage.Instance.SetDatabase(DataStorage.LoadDatabaseSettings(DataStorage.RegistryRoot), true, out error);
      }
      if (!DataStorage.Instance.Initialized)
      {
        error += "No database is configured or it cannot be reached.";
        return false;
      }
      // After a database switch CloseModel has left a new model in place of the closed ones.
      if (CurrentModel == null)
      {
        NewDialog();
      }
      return CurrentModel != null;
    }

    private void NewDialog()
    {
      AddSimulationModel(new SimulationModelInfo(SimulationModelManager.CreateNewModel(Guid.Empty), "New model"));
    }

    /// <summary>
    /// Lists the model in the model combo box and makes it the current model.
    /// </summary>
    private void AddSimulationModel(SimulationModelInfo modelInfo)
    {
      SimulationModelInfoList.Add(modelInfo);
      comboboxControlHost1.Combobox.Items.Add(modelInfo);
      CurrentModel = modelInfo;
      if (doLoadEvent)
      {
        CreateFormsForSimulationModel(modelInfo);
        // A model whose forms could not be made has been closed there.
        if (modelInfo.SubScreensForSimulation == null)
        {
          return;
        }
        DisplayFormsForModel(modelInfo);
        ShowMenusFor3D(modelInfo);
        LoadNewModelData(modelInfo);
      }
      comboboxControlHost1.Combobox.SelectedItem = modelInfo;
    }

    /// <summary>
    /// Removes the model and its sub-screens; the last model closed is replaced by a new one.
    /// </summary>
    private void CloseModel(SimulationModelInfo modelInfo)
    {
      if (modelInfo == null)
      {
        return;
      }
      if (modelInfo.SubScreensForSimulation != null)
      {
        foreach (SubScreenBase screen in modelInfo.SubScreensForSimulation)
        {
          if (screen.Parent != null)
          {
            screen.Parent.Controls.Remove(screen);
          }
          screen.Dispose();
        }
        modelInfo.SubScreensForSimulation = null;
      }
      SimulationModelInfoList.Remove(modelInfo);
      // Under Mono, removing an item above the selected one first selects the item being removed.
      comboboxControlHost1.Combobox.SelectedIndex = -1;
      comboboxControlHost1.Combobox.Items.Remove(modelInfo);
      comboboxControlHost1.Combobox.SelectedItem = CurrentModel;
      if (SimulationModelInfoList.Count == 0)
      {
        CurrentModel = null;
        MainTabsCreated = false;
        NewDialog();
      }
      else if (CurrentModel == modelInfo)
      {
        comboboxControlHost1.Combobox.SelectedItem = SimulationModelInfoList[0];
        ShowModel(SimulationModelInfoList[0]);
      }
      // A setup screen's tab that no other model's screen took over goes with the model.
      foreach (C1.Win.C1Command.C1DockingTabPage page in c1DockingTab1.TabPages.Cast<C1.Win.C1Command.C1DockingTabPage>().Where(p => p.Controls.Count == 0).ToList())
      {
        c1DockingTab1.TabPages.Remove(page);
      }
    }

    /// <summary>
    /// Enables the ribbon controls of the given kind for the model's simulation state and lock.
    /// </summary>
    private void SetGuiState(GUIControlTypeEnum type, SimulationModelInfo modelInfo)
    {
      if (modelInfo == null)
      {
        return;
      }
      bool unlocked = modelInfo.InterfaceLocked == LockTypeEnum.None;
      if (type == GUIControlTypeEnum.All || type == GUIControlTypeEnum.SimulationControls)
      {
        SetSimulateButtonStates(modelInfo, SimulationModelManager.GetSimulationState(modelInfo.ModelData.ModelID), false);
      }
      if (type == GUIControlTypeEnum.All || type == GUIControlTypeEnum.ModelOptions)
      {
        ribbonGroupModelOptions.Enabled = unlocked;
      }
      if (type == GUIControlTypeEnum.All || type == GUIControlTypeEnum.DisplayOptions)
      {
        ribbonButtonDisplayOptionNormal.Enabled = ribbonButtonDisplayOptionActiveHeadings.Enabled = true;
      }
    }

    /// <summary>
    /// Fills the colour combo box with the defined attributes after a chosen first entry with an
    /// empty guid, which the planning screen draws in section colours.
    /// </summary>
    private void FillAttributeColourFilters()
    {
      comboboxShowByAttributeColor.Items.Clear();
      comboboxShowByAttributeColor.Items.Add(new AttributeDefinition(Guid.Empty, MineSim.General_NoneWord) { GUID = Guid.Empty });
      if (ModelDataHolder.DefinedAttributes != null)
      {
        foreach (AttributeDefinition attribute in ModelDataHolder.DefinedAttributes)
        {
          comboboxShowByAttributeColor.Items.Add(attribute);
        }
      }
      comboboxShowByAttributeColor.SelectedIndex = 0;
    }

    /// <summary>
    /// Brings the current model's sub-screen of the given type to the front; a setup screen is
    /// created on the model the first time it is asked for.
    /// </summary>
    private void ShowForm(SubScreenBase.FormTypeEnum formType)
    {
      if (CurrentModel == null || CurrentModel.SubScreensForSimulation == null)
      {
        return;
      }
      SubScreenBase screen = CurrentModel.SubScreensForSimulation.Find(s => s.FormType == formType);
      if (screen == null)
      {
        screen = CreateSetupForm(formType, CurrentModel.ModelData);
        if (screen == null)
        {
          MessageDialog.Show(this, "This screen is not available.", "Mine Simulator", MessageBoxButtons.OK, MessageBoxIcon.Information);
          return;
        }
        screen.UpdateStatusBar = UpdateStatusBar;
        screen.Dock = DockStyle.Fill;
        CurrentModel.SubScreensForSimulation.Add(screen);
        // Another model's screen of this type may hold the tab already; this model's takes its place.
        C1.Win.C1Command.C1DockingTabPage dtp = c1DockingTab1.TabPages.Cast<C1.Win.C1Command.C1DockingTabPage>().FirstOrDefault(p => formType.Equals(p.Tag));
        if (dtp == null)
        {
          dtp = new C1.Win.C1Command.C1DockingTabPage();
          dtp.Tag = formType;
          dtp.Text = screen.FormName;
          c1DockingTab1.TabPages.Add(dtp);
        }
        dtp.Controls.Clear();
        dtp.Controls.Add(screen);
      }
      for (int i = 0; i < c1DockingTab1.TabCount; i++)
      {
        if ((SubScreenBase.FormTypeEnum)c1DockingTab1.TabPages[i].Tag == formType)
        {
          c1DockingTab1.SelectedIndex = i;
          break;
        }
      }
    }

    /// <summary>
    /// The setup screens the ribbon opens; each saves its list as the global list, but the controller objects screen edits the model's own.
    /// </summary>
    private SubScreenBase CreateSetupForm(SubScreenBase.FormTypeEnum formType, ModelDataHolder modelData)
    {
      switch (formType)
      {
        case SubScreenBase.FormTypeEnum.Machines:
          return new MachineForm(modelData, list => SaveGlobal(() => ModelDataHolder.DefinedVehicles = list, GlobalsDataEnum.Vehicles));
        case SubScreenBase.FormTypeEnum.FaceProfiles:
          return new FaceProfileForm(modelData, (list, active) => SaveGlobal(() => { ModelDataHolder.DefinedFaceProfiles = list; modelData.ActiveFaceProfiles = active; }, GlobalsDataEnum.FaceProfiles));
        case SubScreenBase.FormTypeEnum.ActivityCycles:
          ActivityCycle available = new ActivityCycle(0);
          // Each type once (the enum's aliases repeat values); User has no activity of its own.
          foreach (ActivityTypeEnum type in Enum.GetValues(typeof(ActivityTypeEnum)).Cast<ActivityTypeEnum>().Distinct())
          {
            if (type != ActivityTypeEnum.User)
            {
              available.AddActivity(new Activity(type) { ActivityName = rm.GetString("Activity_" + type + "_Name") });
            }
          }
          return new ActivityForm(modelData, available, ModelDataHolder.UserDefinedActivities,
            (list, userDefined, updateLocal) => SaveGlobal(() => { ModelDataHolder.DefinedActivityCycles = list; ModelDataHolder.UserDefinedActivities = userDefined; }, GlobalsDataEnum.ActivityCycles));
        case SubScreenBase.FormTypeEnum.ShiftSchedules:
          return new ShiftScheduleForm(modelData, list => SaveGlobal(() => ModelDataHolder.DefinedShiftSchedules = ShiftExceptionItemInfo.DefinedShifts = list, GlobalsDataEnum.ShiftSchedules),
            list => SaveGlobal(() => ModelDataHolder.DefinedShiftExceptions = list, GlobalsDataEnum.ShiftExceptions));
        case SubScreenBase.FormTypeEnum.RockProfiles:
          return new RockProfileForm(modelData, (list, subTypes) => SaveGlobal(() => { ModelDataHolder.DefinedRockProperties = list; ModelDataHolder.DefinedRockSubTypes = subTypes; }, GlobalsDataEnum.RockProperties),
            ModelDataHolder.DefinedRockSubTypes);
        case SubScreenBase.FormTypeEnum.OperatorCosts:
          return new OperatorCostForm(modelData, list => SaveGlobal(() => ModelDataHolder.DefinedOperatorCosts = list, GlobalsDataEnum.OperatorCosts));
        case SubScreenBase.FormTypeEnum.Materials:
          return new MaterialForm(modelData, ModelDataHolder.DefinedMaterials, list => SaveGlobal(() => ModelDataHolder.DefinedMaterials = list, GlobalsDataEnum.Materials));
        case SubScreenBase.FormTypeEnum.MineralForm:
          return new MineralForm(ModelDataHolder.DefinedMinerals, modelData, list => SaveGlobal(() => ModelDataHolder.DefinedMinerals = list, GlobalsDataEnum.Minerals));
        case SubScreenBase.FormTypeEnum.LightVehicleDisturbance:
          return new LightVehicleDisturbanceForm(modelData, ModelDataHolder.DefinedLightVehicleDisturbances,
            list => SaveGlobal(() => ModelDataHolder.DefinedLightVehicleDisturbances = list, GlobalsDataEnum.LightVehicleDisturbances));
        case SubScreenBase.FormTypeEnum.Attributes:
          return new AttributeForm(modelData, list => SaveGlobal(() => ModelDataHolder.DefinedAttributes = list, GlobalsDataEnum.Attributes));
        case SubScreenBase.FormTypeEnum.PrecheckConfigurations:
          return new PrecheckConfigurationsForm(modelData, list => SaveGlobal(() => ModelDataHolder.DefinedActivityPrecheckInfos = list, GlobalsDataEnum.ActivityPrecheckInfos));
        case SubScreenBase.FormTypeEnum.ControllerObjects:
          return new ControllerObjectsForm(modelData);
      }
      return null;
    }

    /// <summary>
    /// Sets a global list and writes it to the database; a failure is shown.
    /// </summary>
    private void SaveGlobal(Action setList, GlobalsDataEnum what)
    {
      setList();
      string error;
      if (!DataStorage.Instance.SaveGlobal(what, out error, null))
      {
        MessageDialog.Show(this, error, "Save", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Shows the sub-screen whose name is given.
    /// </summary>
    public void ShowScreen(string screenName)
    {
      SubScreenBase screen = CurrentModel.SubScreensForSimulation.Find(s => s.FormName == screenName);
      if (screen != null)
      {
        ShowForm(screen.FormType);
      }
    }

    private void OpenOperatorCostScreen()
    {
      ShowForm(SubScreenBase.FormTypeEnum.OperatorCosts);
    }

    private void OpenShiftScreen()
    {
      ShowForm(SubScreenBase.FormTypeEnum.ShiftSchedules);
    }

    /// <summary>
    /// Adds the output screens to the model; screens already there are kept.
    /// </summary>
    private void CreateOutputForms(SimulationModelInfo modelInfo)
    {
      if (modelInfo.SubScreensForSimulation.Exists(s => s.SubScreenType == SubScreenBase.SubScreenTypeEnum.Out))
      {
        return;
      }
      modelInfo.SubScreensForSimulation.Add(new Forms.OutputStatisticsForm(modelInfo.ModelData));
      modelInfo.SubScreensForSimulation.Add(new OutputLocationStatisticsForm(modelInfo.ModelData));
      modelInfo.SubScreensForSimulation.Add(new Output_forms.OutputSequenceForm(modelInfo.ModelData));
      modelInfo.SubScreensForSimulation.Add(new OutputLocationSequenceForm(modelInfo.ModelData));
      modelInfo.SubScreensForSimulation.Add(new OutputVehicleStatisticsForm(modelInfo.ModelData));
      modelInfo.SubScreensForSimulation.Add(new OutputMineralStatisticsForm(modelInfo.ModelData));
      modelInfo.SubScreensForSimulation.Add(new OutputProductionStatisticsForm(modelInfo.ModelData));
      modelInfo.SubScreensForSimulation.Add(new OutputProductionLocationStatisticsForm(modelInfo.ModelData));
      modelInfo.SubScreensForSimulation.Add(new OutputConveyorStatisticsForm(modelInfo.ModelData));
      modelInfo.SubScreensForSimulation.Add(new Forms.OutputLoadingTransportStatisticsForm(modelInfo.ModelData));
      modelInfo.SubScreensForSimulation.Add(new OutputResourceForm(modelInfo.ModelData));
      modelInfo.SubScreensForSimulation.Add(new VehicleTotalCostForm(modelInfo.ModelData));
      modelInfo.SubScreensForSimulation.Add(new OutputLayoutStatisticsForm(modelInfo.ModelData));
      modelInfo.SubScreensForSimulation.Add(new Forms.OutputProduction(modelInfo.ModelData));
      modelInfo.SubScreensForSimulation.Add(new TotalCostOverviewForm(modelInfo.ModelData));
      modelInfo.SubScreensForSimulation.Add(new VehicleResourceForm(modelInfo.ModelData));
      modelInfo.SubScreensForSimulation.Add(new TroubleShootForm(modelInfo.ModelData));
      modelInfo.SubScreensForSimulation.Add(new ActivityStatisticsForm(modelInfo.ModelData));
    }

    /// <summary>
    /// Hands the load/save progress of the database layer to the progress window.
    /// </summary>
    private class StepProgress : IProgress
    {
      private StepDelegate Step;
      private int totalSteps;

      public StepProgress(StepDelegate step)
      {
        Step = step;
      }

      public int TotalSteps { set { totalSteps = value; } }

      public void ReportProgress(int step, string text)
      {
        Step(totalSteps, step, text);
      }
    }

    /// <summary>
    /// Opens saved models chosen in the file dialog; with one model at a time the loaded model replaces the given one.
    /// </summary>
    private void LoadDialog(SimulationModelInfo modelInfo)
    {
      FileDialog dialog = new FileDialog(DataStorage.Instance.GetHistory(false), FileDialog.DialogEnum.Open,
        modelInfo == null ? null : modelInfo.SaveInfo, false, AllowSeveralSimulations);
      if (dialog.ShowDialog(this) != DialogResult.OK)
      {
        return;
      }
      if (modelInfo != null && !AllowSeveralSimulations && CheckIfDirtyAndSave(modelInfo, true) < 0)
      {
        return;
      }
      foreach (History history in dialog.SaveInfoList)
      {
        object outArg;
        string error;
        ProgressWindow = new ProgressClass(this, 0, "Loading " + history.Savename);
        bool ok = DataStorage.Instance.OpenData(new StepProgress(LoadSaveStepCallback), new object[] { history }, out outArg, out error);
        ProgressWindow.Close();
        ProgressWindow = null;
        if (!ok)
        {
          MessageDialog.Show(this, error, "Open", MessageBoxButtons.OK, MessageBoxIcon.Error);
          continue;
        }
        SimulationModelInfo loaded = new SimulationModelInfo((ModelDataHolder)outArg, history.Savename);
        loaded.SaveInfo = history;
        AddSimulationModel(loaded);
      }
      if (modelInfo != null && !AllowSeveralSimulations && CurrentModel != modelInfo)
      {
        CloseModel(modelInfo);
      }
    }

    /// <summary>
    /// Saves the model under its name; a model never saved asks for one first.
    /// </summary>
    private bool SaveData(SimulationModelInfo modelInfo, bool saveOutput)
    {
      if (modelInfo.SaveInfo.SaveID == -1)
      {
        return SaveDataAs(modelInfo);
      }
      return StoreModel(modelInfo, saveOutput || modelInfo.SaveInfo.SavedOutput);
    }

    /// <summary>
    /// Asks for a name (an existing save may be overwritten) and saves the model under it.
    /// </summary>
    private bool SaveDataAs(SimulationModelInfo modelInfo)
    {
      FileDialog dialog = new FileDialog(DataStorage.Instance.GetHistory(false), FileDialog.DialogEnum.Save, modelInfo.SaveInfo, true, false);
      if (dialog.ShowDialog(this) != DialogResult.OK)
      {
        return false;
      }
      bool saveOutput = modelInfo.SaveInfo.SavedOutput;
      modelInfo.SaveInfo = dialog.FirstSaveInfo;
      modelInfo.ModelName = modelInfo.SaveInfo.Savename;
      ChangeFormNames(modelInfo);
      return StoreModel(modelInfo, saveOutput);
    }

    /// <summary>
    /// Saves the model with its simulation results.
    /// </summary>
    private void SaveOutput(SimulationModelInfo modelInfo)
    {
      if (modelInfo.ModelData.Results == null)
      {
        MessageDialog.Show(this, "There are no results to save.", "Save results", MessageBoxButtons.OK, MessageBoxIcon.Information);
        return;
      }
      // SaveDataAs (a model never saved) reads the output flag from the save info.
      modelInfo.SaveInfo.SavedOutput = LayoutData.SaveOutputData = true;
      SaveData(modelInfo, true);
    }

    private bool StoreModel(SimulationModelInfo modelInfo, bool saveOutput)
    {
      SaveDirtyForms(modelInfo);
      object outArg;
      string error;
      Cursor.Current = Cursors.WaitCursor;
      ProgressWindow = new ProgressClass(this, 0, "Saving " + modelInfo.SaveInfo.Savename);
      bool ok = DataStorage.Instance.SaveData(new StepProgress(LoadSaveStepCallback),
        new object[] { modelInfo.ModelData, modelInfo.SaveInfo, saveOutput, false }, out outArg, out error);
      ProgressWindow.Close();
      ProgressWindow = null;
      Cursor.Current = Cursors.Default;
      if (!ok)
      {
        MessageDialog.Show(this, error, "Save", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }
      modelInfo.Dirty = false;
      foreach (SubScreenBase screen in modelInfo.SubScreensForSimulation)
      {
        screen.Dirty = false;
      }
      return true;
    }

    /// <summary>
    /// Edits the save name, mine, user and purpose of the model.
    /// </summary>
    private void FileProperties(SimulationModelInfo modelInfo)
    {
      FileDialog dialog = new FileDialog(DataStorage.Instance.GetHistory(false), FileDialog.DialogEnum.File, modelInfo.SaveInfo, true, false);
      if (dialog.ShowDialog(this) == DialogResult.OK)
      {
        modelInfo.SaveInfo = dialog.FirstSaveInfo;
        modelInfo.ModelName = modelInfo.SaveInfo.Savename;
        modelInfo.Dirty = true;
        ChangeFormNames(modelInfo);
      }
    }

    private const string ImportSimulationsFormat = "Import simulations and global data";
    private const string ExportInputsFormat = "Export inputs";
    private const string ExportSimulationsFormat = "Export simulations and global data";
    private const string ExportSequenceFormat = "Export the sequence from the results data";

    /// <summary>
    /// Import of an export file: the file (step 0), then what of it to take (step 1).
    /// </summary>
    private IImportExportStep CreateImportStepGui(ImportExportFormat format, int step)
    {
      if (step == 0)
      {
        return new Export.ImportSimulationsAndGlobalsStep1Control();
      }
      return step == 1 ? new Export.ImportSimulationsAndGlobalsStep2Control(DataStorage.Instance.GetHistory(false)) : null;
    }

    private bool PerformImport(ImportExportDataHolder info, ImportExportFormat format, int step, out string error)
    {
      error = "";
      if (step == 0)
      {
        info.UserData = DataStorage.Instance.ReadImportInformation(info.FileName, out error);
        return info.UserData != null && string.IsNullOrEmpty(error);
      }
      return DataStorage.Instance.ImportData((ImportSimulationAndGlobalsInfo)info.UserData, out error);
    }

    private IImportExportStep CreateExportStepGui(ImportExportFormat format, int step)
    {
      if (step > 0)
      {
        return null;
      }
      switch (format.Name)
      {
        case ExportInputsFormat:
          return new Export.ExportInputsToExcelStep1Control();
        case ExportSimulationsFormat:
          return new Export.ExportSimulationsAndGlobalsStep1Control(DataStorage.Instance.GetHistory(false));
        default:
          return new Export.ExportResultsStep1Control();
      }
    }

    private bool PerformExport(ImportExportDataHolder info, ImportExportFormat format, int step, out string error)
    {
      error = "";
      switch (format.Name)
      {
        case ExportInputsFormat:
          DataToExportInfo inputs = info.UserData as DataToExportInfo;
          if (inputs == null || inputs.DataTypesToExport == null || inputs.DataTypesToExport.Count == 0)
          {
            error = "No data to export is chosen!";
            return false;
          }
          C1.C1Excel.C1XLBook book = new C1.C1Excel.C1XLBook();
          book.Sheets.Clear();
          ExportToExcelInfo excelInfo = new ExportToExcelInfo(ExportToExcelInfo.ExportTypeEnum.ExportResultsToExcel);
          excelInfo.CreateCaptionStyle(book);
          foreach (DataInfoToExport data in inputs.DataTypesToExport)
          {
            // Global data is the model's general settings; vehicle data its vehicles.
            WriteProperties(book.Sheets.Add(data.DataType.ToString()), excelInfo,
              data.DataType == DataInfoToExport.DataEnum.GlobalData ? new object[] { CurrentModel.ModelData.Settings } : CurrentModel.ModelData.Vehicles.Cast<object>());
          }
          book.Save(info.FileName);
          return true;
        case ExportSimulationsFormat:
          return DataStorage.Instance.ExportSyvoLiaExportFile((SimulationsAndGlobalsInfo)info.UserData, CurrentModel.ModelData,
            CurrentModel.SaveInfo, info.FileName, LoadSaveStepCallback, out error);
        case ExportSequenceFormat:
          DataToExportInfo sequence = info.UserData as DataToExportInfo ?? new DataToExportInfo();
          sequence.DataToExport = new DataToExportInfoForTabs();
          sequence.DataToExport.AddDataToExport(SubScreenBase.FormTypeEnum.OutputSequence);
          info.UserData = sequence;
          break;
      }
      return new ExportResults(CurrentModel).DoExport(info, step, out error);
    }

    /// <summary>
    /// Writes a row per object under a caption row: a column for each public field or settable property that holds a
    /// plain value (number, text, date, yes/no or choice).
    /// </summary>
    private static void WriteProperties(C1.C1Excel.XLSheet sheet, ExportToExcelInfo excelInfo, IEnumerable<object> objects)
    {
      List<string> columns = new List<string>();
      int row = 1;
      foreach (object item in objects)
      {
        foreach (MemberInfo member in item.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
        {
          System.Reflection.FieldInfo field = member as System.Reflection.FieldInfo;
          PropertyInfo property = member as PropertyInfo;
          Type type = field != null ? field.FieldType : property != null && property.CanRead && property.GetSetMethod() != null && property.GetIndexParameters().Length == 0 ? property.PropertyType : null;
          if (type == null || !(type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime) || type == typeof(decimal)))
          {
            continue;
          }
          int col = columns.IndexOf(member.Name);
          if (col < 0)
          {
            col = columns.Count;
            columns.Add(member.Name);
            sheet[0, col].Value = member.Name;
            sheet[0, col].Style = excelInfo.StyleCaption;
          }
          sheet[row, col].Value = field != null ? field.GetValue(item) : property.GetValue(item);
        }
        row++;
      }
    }
  }
}
