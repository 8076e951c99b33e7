using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using MineSimulator.Forms;
using SimDataStorage;
using SyvoLia;
using SyvoLia.Baseclasses;
using SyvoLia.WorkManagement;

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
    private SimulationStateEnum lastSimState;
    private bool FinishInProgress = false;
    private bool MainTabsCreated = false;
    private object SimulationStartLock = new object();
    private ManualResetEvent mre = new ManualResetEvent(false);
    private bool animation = false;
    private FunctionalityLevelEnum functionalityLevel = FunctionalityLevelEnum.Basic;

    [DllImport("user32.dll")]
    private static extern IntPtr GetFocus();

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
      WorkManagerPlugins = new List<IWorkManager>();
      WorkManagerPlugins.Add(new IMOService.WorkManagement());
      LoadLogSettings();
      Simulator.SimulationStateChangedEvent += Simulator_SimulationStateChangedEvent;
      Simulator.SimulationReadyEvent += SimulationReadyEvent;
      doLoadEvent = true;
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
      if (!DataStorage.Instance.Initialized)
      {
        error = "No database is configured or it cannot be reached.";
        return false;
      }
      NewDialog();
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
        DisplayFormsForModel(modelInfo);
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
      comboboxControlHost1.Combobox.Items.Remove(modelInfo);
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
    /// Fills the colour combo box with the defined attributes.
    /// </summary>
    private void FillAttributeColourFilters()
    {
      comboboxShowByAttributeColor.Items.Clear();
      if (ModelDataHolder.DefinedAttributes != null)
      {
        foreach (AttributeDefinition attribute in ModelDataHolder.DefinedAttributes)
        {
          comboboxShowByAttributeColor.Items.Add(attribute);
        }
      }
    }

    /// <summary>
    /// Brings the current model's sub-screen of the given type to the front.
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
        MessageDialog.Show(this, "This screen is not available.", "Mine Simulator", MessageBoxButtons.OK, MessageBoxIcon.Information);
        return;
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
      modelInfo.SubScreensForSimulation.Add(new OutputVehicleStatisticsForm(modelInfo.ModelData));
      modelInfo.SubScreensForSimulation.Add(new OutputProductionStatisticsForm(modelInfo.ModelData));
      modelInfo.SubScreensForSimulation.Add(new OutputLayoutStatisticsForm(modelInfo.ModelData));
      modelInfo.SubScreensForSimulation.Add(new Forms.OutputProduction(modelInfo.ModelData));
      modelInfo.SubScreensForSimulation.Add(new TotalCostOverviewForm(modelInfo.ModelData));
    }
  }
}
