/*
 * Handles the main window's start-up and shutdown and its keyboard shortcuts, and builds the
 * animation when a simulation becomes ready. Loading is gated by doLoadEvent. It turns on extra
 * features according to license keys, builds the forms for the current model, hooks simulation
 * manager and simulator events, restores window bounds from the registry and warns about licenses
 * near expiry. Closing collects models whose input subscreens are dirty and asks whether to save
 * them. It then stops the simulation, threads, report handling and work manager plugins, and
 * writes the window bounds and quick-access toolbar settings back. SimulationReadyEvent gathers
 * sections, endpoints and vehicles into a Guid-keyed dictionary for the animation window, and can
 * attach a recorder as the simulator's 3D engine.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using SimDataStorage;
using SyvoLia;
using SyvoLia.Baseclasses;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;
using log4net;
using SyvoLia.Core;
using System.CodeDom.Compiler;
using System.CodeDom;
using SyvoLia.WorkManagement;
using System.Resources;
using C1.Win.C1Command;
using C1.Win.C1Ribbon;

namespace MineSimulator
{
  public partial class MainForm : C1RibbonForm, IWorkManagerHost
  {
    #region Private/Internal variables
    /// <summary>
    /// Registry key path under which window width, height, position and state are written on
    /// closing and read back on load.
    /// </summary>
    private const string RegKey = "Software\\Norbevik\\MineSim";
    private C1Ribbon c1Ribbon1;
    private C1CommandDock c1CommandDockWorkArea;
    private C1DockingTab c1DockingTab1;
    private RibbonToggleButton ribbonButtonRecord;
    private RibbonGroup ribbonGroupImportUpdate;
    private RibbonGroup ribbonGroupModelOptions;
    private RibbonButton ribbonButtonStartAllSimulations;
    private RibbonButton ribbonButtonStopAll;
    private RibbonButton ribbonButtonCloneModel;

    /// <summary>
    /// The license expiry check in MainForm_Load runs only when this is true.
    /// </summary>
    private bool InitOK = false;
    /// <summary>
    /// Layout viewer opened by Ctrl+Alt+N; it is created lazily on first use and reset to null when
    /// it closes, so the next shortcut creates a fresh one.
    /// </summary>
    private Forms.LayoutViewForm layoutViewForm = null;

    /// <summary>
    /// Shared resource manager; if it is still null when the form loads, the form shows an error
    /// and closes itself.
    /// </summary>
    public static System.Resources.ResourceManager rm;
    private SimulationModelInfo CurrentModel;
    private AnimationForm AnimationWindow;
    /// <summary>
    /// Together with Animation, decides in SimulationReadyEvent whether an animation window is
    /// built for a ready simulation.
    /// </summary>
    private bool AllowAnimation = true;
    private ReportDataProcessor ReportDataHandler;
    /// <summary>
    /// When true, several models can be open and simulated at once. The clone, start-all and
    /// stop-all ribbon buttons are shown, dirty models are listed by name on closing, and an
    /// existing animation window is reused instead of replaced.
    /// </summary>
    private bool AllowSeveralSimulations = false;
    /// <summary>
    /// Selects the work area: false uses the SubTabs tab controls and removes the command dock on
    /// load, true uses c1DockingTab1. Key forwarding and the tab-change hook follow the same
    /// choice.
    /// </summary>
    private bool UseDockableControls = false;
    /// <summary>
    /// Created in SimulationReadyEvent when the Record button is pressed, and set as the
    /// simulator's 3D engine.
    /// </summary>
    protected Extensions.SimRecorder simRecorder;
    /// <summary>
    /// Status control that receives added simulations and log entries; both steps are skipped while
    /// it is null.
    /// </summary>
    private SimulationStatusControl SimulationsRunning;
    /// <summary>
    /// Aborted and cleared when the form closes.
    /// </summary>
    private Thread TimeCounterThread = null;


    private bool doLoadEvent = false;//to know what took place before initialization finished
    /// <summary>
    /// Tab controls indexed by ScreenAreaToUse values; the Content entry gets key forwarding and
    /// the tab index change handler when dockable controls are off.
    /// </summary>
    private TabControl[] SubTabs;

    /// <summary>
    /// All open models; closing scans it for dirty input forms, and SimulationReadyEvent looks up a
    /// model in it by ModelID.
    /// </summary>
    private List<SimulationModelInfo> SimulationModelInfoList;
    private string message;

    #endregion

    #region MainForm Closing
    //Ask for save changes and so on when closing the program
    private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // The simulation model manager is closed first, before the dirty check and the save prompt.
      SimulationModelManager.Close();      

      List<SimulationModelInfo> DirtySimulationModelInfoList = new List<SimulationModelInfo>();

      //Check among all forms for dirty flags
      for (int iCounter = 0; iCounter < SimulationModelInfoList.Count; iCounter++)
      {
        // Models whose subscreens were never created have nothing to check.
        if (SimulationModelInfoList[iCounter].SubScreensForSimulation == null)
        {
          continue;                
        }

        SimulationModelInfoList[iCounter].CheckFormsForDirtyFlag();
        // Only subscreens of type In count toward dirtiness. The break after the first dirty one
        // adds each model to the list just once and also marks the model itself dirty.
        for (int instanceCounter = 0; instanceCounter < SimulationModelInfoList[iCounter].SubScreensForSimulation.Count; instanceCounter++)
        {
          if (SimulationModelInfoList[iCounter].SubScreensForSimulation[instanceCounter].SubScreenType == Forms.SubScreenBase.SubScreenTypeEnum.In &&
              SimulationModelInfoList[iCounter].SubScreensForSimulation[instanceCounter].Dirty)
          {
            DirtySimulationModelInfoList.Add(SimulationModelInfoList[iCounter]);
            SimulationModelInfoList[iCounter].Dirty = true;
            break;
          }
        }
      }

      // The prompt appears only when at least one model is dirty; otherwise the simulation exits
      // directly.
      if (DirtySimulationModelInfoList.Count > 0)
      {
        //Ask for save changes or not
        // - If save gets executed, simModel.Dirty gets set to false.
        // - If NO, then simModel.Dirty also gets set to false.
        // - If the user Cancels, the closing gets cancelled.
        DialogResult result;
        string message = "Do you want to save changes before closing?";
        // With one model the plain question is enough. When several models are allowed and more
        // than one is open, the dirty ones are listed by name, one per line, above the question.
        if (AllowSeveralSimulations && SimulationModelInfoList.Count > 1)
        {
          message = "The following models are dirty:\n";
          for (int checkCounter = 0; checkCounter < DirtySimulationModelInfoList.Count; checkCounter++)
          {
            message += string.Format("{0}\n", DirtySimulationModelInfoList[checkCounter].ModelName);
          }
          message += "Do you want to save changes before closing?";
        }
        result = MessageDialog.Show(this, message, "Mine Simulator", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

        switch (result)
        {
          case DialogResult.Yes:
            // Each dirty model is saved in turn; a failed save shows a message and sets e.Cancel,
            // and the loop goes on with the remaining models.
            for (int saveCounter = 0; saveCounter < DirtySimulationModelInfoList.Count; saveCounter++)
            {
              if (!SaveData(DirtySimulationModelInfoList[saveCounter], false))
              {
                System.Windows.Forms.MessageBox.Show("Data couldn't be saved!. Check data and retry!");
                e.Cancel = true;
              }
            }
            Simulator.Instance.ExitSimulation();
            break;
          case DialogResult.No:
            // Choosing No clears each model's dirty flag without saving.
            for (int saveCounter = 0; saveCounter < DirtySimulationModelInfoList.Count; saveCounter++)
            {
              DirtySimulationModelInfoList[saveCounter].Dirty = false;
            }
            Simulator.Instance.ExitSimulation();
            break;
          case DialogResult.Cancel:
            e.Cancel = true;
            break;
        }
      }
      else
      {
        Simulator.Instance.ExitSimulation();
      }

      if (TimeCounterThread != null)
      {
        TimeCounterThread.Abort();
        TimeCounterThread = null;
      }

      PlanningItemInfoList.StopSorting();

      if (ReportDataHandler != null)
      {
        ReportDataHandler.Close();
      }

      // Each work manager plugin is closed in list order; a null list means there is nothing to
      // close.
      if (WorkManagerPlugins != null)
      {
        for (int counter = 0; counter < WorkManagerPlugins.Count; counter++)
        {
          WorkManagerPlugins[counter].Close();
        }
      }


      // Save the size, location and state of the window in the registry
      try
      {
        // Nothing is stored for a minimized window, so the earlier values stay in the registry.
        // Size and position are written only in Normal state, so a maximized window keeps the
        // restore bounds saved earlier. The state itself, Normal or Maximized, is stored as its
        // integer value.
        if (WindowState != FormWindowState.Minimized)
        {
          if (WindowState == FormWindowState.Normal)
          {
            SetRegistryValue(RegKey, null, "WindowWidth", Width);
            SetRegistryValue(RegKey, null, "WindowHeight", Height);
            SetRegistryValue(RegKey, null, "WindowPosX", Location.X);
            SetRegistryValue(RegKey, null, "WindowPosY", Location.Y);
          }
          FormWindowState state = FormWindowState.Normal;
          if (WindowState != FormWindowState.Minimized)
          {
            state = WindowState;
          }
          SetRegistryValue(RegKey, null, "WindowState", (int)state);
        }
        //To save settings about LicenseExpireWarningLimit
        WriteSettings(Settings);
      }
      catch (Exception)
      {
      }


      // The quick access toolbar items are saved to the application settings outside the try
      // block, so they are kept even when the registry or settings write throws and is ignored.
      SyvoLiaSettings.Default.QatItemNames = this.c1Ribbon1.QatItemNames;
      SyvoLiaSettings.Default.Save();
    }
    #endregion

    #region MainForm_Load
    //Do when MainForm is loading, the Main load-function
    private void MainForm_Load(object sender, EventArgs e)
    {
      // All start-up work is skipped unless doLoadEvent was set before the form loaded.
      if (doLoadEvent)
      {
        // A non-null key object for a feature group means that group is licensed. The first group
        // turns on section width, textured surfaces and vehicle animation states; the second turns
        // on the two file imports.
        Aladdin.HASP.Hasp HaspObj = CodeSupport.CodeUtil.GetHaspObject((int)CodeSupport.Feature.FeatureEnum.ImportNTPGroup);
        if (HaspObj != null)
        {
          PelviNor.AdvancedFeatures.EnableSectionWidth = true;
          PelviNor.AdvancedFeatures.EnableTexturedSurfaces = true;
          PelviNor.AdvancedFeatures.EnableVehicleAnimationStates = true;
        }

        HaspObj = CodeSupport.CodeUtil.GetHaspObject((int)CodeSupport.Feature.FeatureEnum.ImportM4DDCADFilesGroup);
        if (HaspObj != null)
        {
          PelviNor.AdvancedFeatures.EnableM4DImport = true;
          PelviNor.AdvancedFeatures.EnableDCADImport = true;
        }

        try
        {
          // Forms are created, displayed and then filled with the model's data, in that order,
          // before the tab change handler is hooked to whichever work area UseDockableControls
          // selects. Any exception here is written to the console and loading goes on.
          if (CurrentModel != null)
          {
            CreateFormsForSimulationModel(CurrentModel);
            DisplayFormsForModel(CurrentModel);
            LoadNewModelData(CurrentModel);

            if (!UseDockableControls)
            {
              SubTabs[(int)ScreenAreaToUse.Content].TabIndexChanged += new EventHandler(MainForm_TabIndexChanged);
            }
            else
            {
              c1DockingTab1.TabIndexChanged += new EventHandler(MainForm_TabIndexChanged);
            }
            Extensions.DeveloperGUI.ShowStatusMessage += new Extensions.DeveloperGUI.StatusDelegate(DeveloperGUI_showStatusMessage);
          }
        }
        catch (Exception ex)
        {
          System.Console.WriteLine("Error in load!" + ex.Message);
        }

        //Read QatItemNames at startup
        this.c1Ribbon1.QatItemNames = SyvoLiaSettings.Default.QatItemNames;
      
        // Start the Simulation Manager Service
        SimDataStorage.SimulationModelManager.StartSimulationManagerService();
        // The manager service is started before its client state and animation update events are
        // subscribed.
        SimDataStorage.SimulationModelManager.ClientStateChanged += new SimulationModelManager.SimulationStateDelegate(SimulationModelManager_ClientStateChanged);
        SimDataStorage.SimulationModelManager.UpdateAnimationEvent += new SimulationModelManager.UpdateAnimationDelegate(SimulationModelManager_UpdateAnimationEvent);
        ModelDataHolder.DefinedAttributesChangedEvent += new ModelDataHolder.DefinedAttributesChangedDelegate(ModelDataHolder_DefinedAttributesChangedEvent);

        if (!UseDockableControls)
        {
          //To remove the CommandDock since the tabcontrol is added in designer
          this.Controls.Remove(c1CommandDockWorkArea);
        }
      
        c1DockingTab1.VisualStyle = VisualStyleToUse;
        c1Ribbon1.VisualStyle = VisualStyleRibbon;
        // The multi-model buttons are shown only when several simulations are allowed.
        ribbonButtonCloneModel.Visible = AllowSeveralSimulations;
        ribbonButtonStartAllSimulations.Visible = ribbonButtonStopAll.Visible = AllowSeveralSimulations;

        // Retrieve the window size, location and state (state is normal if unspecified)
        // from the registry, and apply them to the form.
        try
        {
          // The size defaults to 800 by 600 when none is stored. A missing X position leaves -1,
          // and then the location is not changed; a missing state keeps the current WindowState.
          // For example, a stored 1024 by 768 at X 50 and Y 40 restores exactly those bounds. Read
          // or conversion errors are ignored.
          int intvalue = 800;
          object value = GetRegistryValue(RegKey, null, "WindowWidth");
          if (value != null)
          {
            intvalue = Convert.ToInt32(value);
          }
          int oldheight = 600;
          value = GetRegistryValue(RegKey, null, "WindowHeight");
          if (value != null)
          {
            oldheight = Convert.ToInt32(value);
          }
          Size = new Size(intvalue, oldheight);

          intvalue = -1;
          value = GetRegistryValue(RegKey, null, "WindowPosX");
          if (value != null)
          {
            intvalue = Convert.ToInt32(value);
          }
          int oldy = -1;
          value = GetRegistryValue(RegKey, null, "WindowPosY");
          if (value != null)
          {
            oldy = Convert.ToInt32(value);
          }
          if (intvalue >= 0)
          {
            Location = new Point(intvalue, oldy);
          }
          intvalue = -1;
          value = GetRegistryValue(RegKey, null, "WindowState");
          if (value != null)
          {
            intvalue = Convert.ToInt32(value);
          }
          if (intvalue != -1)
          {
            FormWindowState oldstate = (FormWindowState)intvalue;
            WindowState = oldstate;
          }
        }
        catch { }

        // Without the resource manager the form cannot go on, so it shows an error, closes itself
        // and stops loading here.
        if (rm == null)
        {
          MessageDialog.Show(this, "Unable to read data from resource file.", "Resources", MessageBoxButtons.OK, MessageBoxIcon.Stop);
          Close();
          return;
        }
      
        // The splash screen is closed just before the main window is shown.
        Splasher.Close();

        // For licenses with the RunSimulations feature, the model options group is hidden. The
        // import/update group is hidden too unless ViewModelImport is also licensed.
        if (CodeSupport.CodeUtil.HasFeature((int)CodeSupport.Feature.FeatureEnum.RunSimulations))
        {
          if (!CodeSupport.CodeUtil.HasFeature((int)CodeSupport.Feature.FeatureEnum.ViewModelImport))
          {
            ribbonGroupImportUpdate.Visible = false;
          }
          ribbonGroupModelOptions.Visible = false;
        }
      
        Show();
        Activate();

        // Load License File
        if (InitOK)
        {
          string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
          path += @"\SyvoLia\SyvoLiaConfig.xml";

          //Read our settings (to get the LicenseExpireWarningLimit setting
          Settings = ReadSettings();
        
          try
          {
            // The key features can hold several entries per FeatureID, and the loop keeps one per
            // ID. The first entry is stored unless it is a trial with no expiry date. A later
            // duplicate replaces a stored Expiration or Trial entry when it is Perpetual or
            // expires later, while a stored Perpetual entry is kept. For example, two Expiration
            // entries for one feature expiring in 10 and 40 days leave the 40-day one.
            List<CodeSupport.Feature> KeyFeatures = CodeSupport.CodeUtil.GetKeyFeatures();
            if (KeyFeatures != null && KeyFeatures.Count > 0)
            {
              // This is the warning threshold: with LicenseExpireWarningLimit 30, a kept
              // non-perpetual feature that expires before today plus 30 days triggers the dialog.
              DateTime validDate = DateTime.Today.AddDays(Settings.LicenseExpireWarningLimit);
              Dictionary<int, CodeSupport.Feature> CheckFeature = new Dictionary<int, CodeSupport.Feature>();
              CodeSupport.Feature currentFeature = null;

              for (int counter = 0; counter < KeyFeatures.Count; counter++)
              {
                if (!CheckFeature.ContainsKey(KeyFeatures[counter].FeatureID))
                {
                  if (KeyFeatures[counter].LicenseType != CodeSupport.Feature.LicenseTypeEnum.Trial || KeyFeatures[counter].ExpDate != DateTime.MinValue)
                  {
                    CheckFeature.Add(KeyFeatures[counter].FeatureID, KeyFeatures[counter]);
                  }
                }
                else
                {
                  currentFeature = CheckFeature[KeyFeatures[counter].FeatureID];

                  switch (currentFeature.LicenseType)
                  {
                    case CodeSupport.Feature.LicenseTypeEnum.Perpetual:
                      continue;
                    case CodeSupport.Feature.LicenseTypeEnum.Expiration:
                    case CodeSupport.Feature.LicenseTypeEnum.Trial:

                      if ((KeyFeatures[counter].LicenseType == CodeSupport.Feature.LicenseTypeEnum.Perpetual ||
                          KeyFeatures[counter].ExpDate > currentFeature.ExpDate))
                      {
                        CheckFeature[KeyFeatures[counter].FeatureID] = KeyFeatures[counter];
                      }
                      break;
                  }
                }
              }

              if (CheckFeature.Count > 0)
              {
                // Only features listed in LicenseForm.FeaturesToCheck can trigger the warning. The
                // dialog gets the full key feature list and is shown at most once.
                foreach (KeyValuePair<int, CodeSupport.Feature> kpFeature in CheckFeature)
                {
                  if (kpFeature.Value.LicenseType != CodeSupport.Feature.LicenseTypeEnum.Perpetual &&
                      kpFeature.Value.ExpDate < validDate &&
                      Dialog_boxes.LicenseForm.FeaturesToCheck.Contains(kpFeature.Value.FeatureID))
                  {
                    Dialog_boxes.LicenseForm dlgform = new Dialog_boxes.LicenseForm(KeyFeatures, validDate);
                    dlgform.ShowDialog(this);
                    break;
                  }
                }
              }
            }
          }
          catch (Exception ex)
          {
            // A failure in the license check is logged and does not stop loading.
            _logger.ErrorFormat("Error when checking licenses. Error:{0}", ex.Message);
          }
        }

        // The 3D menus are set up for the current model and simulator messages are hooked last,
        // after the window is shown.
        ShowMenusFor3D(CurrentModel);
        Simulator.SimulationMessageEvent += new Simulator.SimulationMessageDelegate(Simulator_SimulationMessageEvent);
      }
    }

    /// <summary>
    /// Control.Invoke runs AddLogEntry on the thread that owns the form and blocks the caller until
    /// it returns. Messages are dropped while no status control exists.
    /// </summary>
    private void Simulator_SimulationMessageEvent(Guid simulationID, double time, MessageTypeEnum messageType, string message)
    {
      if (SimulationsRunning != null)
      {
        SimulationNewLogEntryDelegate newLogEntry = new SimulationNewLogEntryDelegate(SimulationsRunning.AddLogEntry);
        object[] parameters = new object[] { simulationID, time, messageType, message };
        base.Invoke(newLogEntry, parameters);
      }
    }
    #endregion

    #region SimulationReadyEvent
    /// <summary>
    /// Registers a ready simulation with the status window and builds its animation when enabled.
    /// It also hands the simulator to a plugin work manager and starts recording when requested.
    /// The layout is built at most once and shared by animation and recording.
    /// </summary>
    private void SimulationReadyEvent(Guid simulationID, ModelDataHolder modelData, LookupTable locationLookupTable)
    {
      int counter;
      LayoutData layout = null;

      if (AllowSeveralSimulations)
      {
        // Show the simulations running window
        ShowRunningSimulationsWindow();
      }

      // Add information to the simulations running window
      if (SimulationsRunning != null)
      {
        // The model is matched by ModelID to get its name and start date for the status list.
        SimulationModelInfo simModel = SimulationModelInfoList.Find(smi => smi.ModelData.ModelID.Equals(modelData.ModelID));
        SimulationsRunning.AddSimulation(simulationID, simModel.ModelName, simModel.ModelData.Settings.SimStartDate);
      }

      // Show the animation window
      if (Animation && AllowAnimation)
      {
        // With a single simulation, any earlier animation window is replaced. Its Closed handler
        // is removed first, so closing it here does not run AnimationWindow_Closed. With several
        // simulations, the existing window is reused and another model is added to it.
        if (AnimationWindow != null && !AllowSeveralSimulations)
        {
          AnimationWindow.Closed -= new EventHandler(AnimationWindow_Closed);
          AnimationWindow.Close();
          AnimationWindow = null;
        }
        if (AnimationWindow == null)
        {
          AnimationWindow = new AnimationForm(AllowSeveralSimulations, SetSimulateButtonStates);
          AnimationWindow.Closed += new EventHandler(AnimationWindow_Closed);
          AnimationWindow.TopLevel = true;
        }

        // Create the layout
        layout = SimulationModelManager.CreateAnimationLayout(modelData);

        // Animation elements keyed by Guid: section IDs, location or vertex IDs, and vehicle IDs.
        // Dictionary.Add throws on a repeated key, which lands in the catch below.
        Dictionary<Guid, object> elements = new Dictionary<Guid, object>();

        // Start the development sections.
        DriveDevelopment.DevHandler devHandler = new DriveDevelopment.DevHandler(layout);
        SectionData section = null;
        try
        {
          for (counter = 0; counter < layout.SectionCount; counter++)
          {
            section = (SectionData)layout.GetSection(counter);
            if (section.DevelopmentSection)
            {
              // A development section starts as new or in progress when nothing was done at start,
              // or when the metres left, rounded to two decimals, are positive. For example,
              // Length 100, ProductionDistanceDiff 0 and 40 m done leave 60, so it starts in
              // development; 100 m done leaves 0, so it falls through to the regular case. The
              // rounding keeps tiny floating remainders from counting as work left.
              if ((section.MetersDoneAtStart == 0) || (Math.Round((section.Length + section.ProductionDistanceDiff - section.MetersDoneAtStart), 2) > 0))
              {
                // this is a new -- not yet developed section or an in progress section
                elements.Add(section.ID, devHandler.InitDevelopment(section, true));
                continue;
              }
            }
            // this is a regular section or a new section already developed or in develpment
            elements.Add(section.ID, devHandler.InitDevelopment(section, false));
          }

          // Gathers endpoint vertices and vertices mapped to a location. A mapped vertex is keyed
          // by its location ID with that location attached; an unmapped one is keyed by its own ID
          // with no location.
          List<Vertex> endpoints = layout.Points.FindAll(v => v.IsEndpoint() || locationLookupTable.GetLocIDFromVertexID(v.ID) != Guid.Empty);
          Vertex vertex = null;
          MovingObject location = null;
          Guid ID = Guid.Empty;
          for (counter = 0; counter < endpoints.Count; counter++)
          {
            ID = locationLookupTable.GetLocIDFromVertexID(endpoints[counter].ID);
            if (ID != Guid.Empty)
            {
              // store the location
              vertex = endpoints[counter];
              location = layout.FindLocation(ID);
            }
            else
            {
              // store the vertex
              ID = endpoints[counter].ID;
              vertex = layout.FindVector(endpoints[counter].ID);
              location = null;
            }
            elements.Add(ID, new Extensions.SimVertexInfo(vertex, location));
          }

          // Add all vehicles to the animation dictionary
          List<MineVehicle> vehicles = new List<MineVehicle>();
          // Only active vehicles are animated.
          foreach (MineVehicle mv in modelData.Vehicles)
          {
            if (mv.IsActive)
            {
              vehicles.Add(mv);
            }
          }

          // The same feature key that turns on the advanced import features decides whether
          // vehicle visualisation models are passed to the animation.
          bool FileHasValidlicense = false;
          Aladdin.HASP.Hasp HaspObj = CodeSupport.CodeUtil.GetHaspObject((int)CodeSupport.Feature.FeatureEnum.ImportNTPGroup);
          if (HaspObj != null)
          {
            FileHasValidlicense = true;
          }
          MovingObject[] vehiclearray = new MovingObject[vehicles.Count];

          List<PelviNor.ItemVisualisationModel> temporaryVisualisationModel = null;
          // Each vehicle gets a moving object. If the vehicle has its own 3D graphics, they are
          // cloned. Otherwise, when licensed, the defined vehicle type's graphics are cloned,
          // loaded first if needed. In every other case a plain object named after the vehicle is
          // used. Vehicles with an empty type Guid always get the plain object.
          for (counter = 0; counter < vehicles.Count; counter++)
          {
            if (!vehicles[counter].TypeGUID.Equals(Guid.Empty))
            {
              if (vehicles[counter].Vehicle3DModelData != null && vehicles[counter].Vehicle3DModelData.VehicleGraphics != null)
              {
                // The visualisation models are detached before cloning and put back afterwards, so
                // they are not part of what is cloned. The clone receives the same list by
                // reference only when licensed.
                temporaryVisualisationModel = vehicles[counter].Vehicle3DModelData.VehicleGraphics.VisualisationModels;
                vehicles[counter].Vehicle3DModelData.VehicleGraphics.VisualisationModels = null;
                vehiclearray[counter] = (MovingObject)Cloner.Clone(vehicles[counter].Vehicle3DModelData.VehicleGraphics);
                vehicles[counter].Vehicle3DModelData.VehicleGraphics.VisualisationModels = temporaryVisualisationModel;

                if (FileHasValidlicense)
                {
                  vehiclearray[counter].VisualisationModels = temporaryVisualisationModel;
                }
              }
              else
              {
                MineVehicle definedvehicle = ModelDataHolder.DefinedVehicles.FindVehicleWithTypeGuid(vehicles[counter].TypeGUID);
                if (FileHasValidlicense && definedvehicle != null && definedvehicle.Has3DData)
                {
                  if (definedvehicle.Vehicle3DModelData == null)
                  {
                    string err = "";
                    definedvehicle.Vehicle3DModelData = DataStorage.Instance.LoadVehicle3DModel(-1, definedvehicle.TypeGUID, null, out err);
                  }
                  if (definedvehicle.Vehicle3DModelData != null && definedvehicle.Vehicle3DModelData.VehicleGraphics != null)
                  {
                    definedvehicle.Vehicle3DModelData.VehicleGraphics.ResetBeforeSave();
                    temporaryVisualisationModel = definedvehicle.Vehicle3DModelData.VehicleGraphics.VisualisationModels;
                    definedvehicle.Vehicle3DModelData.VehicleGraphics.VisualisationModels = null;
                    vehiclearray[counter] = (MovingObject)Cloner.Clone(definedvehicle.Vehicle3DModelData.VehicleGraphics);
                    definedvehicle.Vehicle3DModelData.VehicleGraphics.VisualisationModels = temporaryVisualisationModel;
                    vehiclearray[counter].VisualisationModels = temporaryVisualisationModel;
                    // When the type's graphics are used, the vehicle takes the type's length and
                    // pivot placement so that it matches the drawn model.
                    vehicles[counter].Length = definedvehicle.Length;
                    vehicles[counter].PivotPointPlacementFromFront = definedvehicle.PivotPointPlacementFromFront;
                  }
                  else
                  {
                    vehiclearray[counter] = new MovingObject(string.Format("{0}", vehicles[counter].Name));
                  }
                }
                else
                {
                  vehiclearray[counter] = new MovingObject(string.Format("{0}", vehicles[counter].Name));
                }
              }
            }
            else
            {
              vehiclearray[counter] = new MovingObject(string.Format("{0}", vehicles[counter].Name));
            }
            // Each vehicle's moving object is wrapped in a Movable and keyed by the vehicle's ID.
            elements.Add(vehicles[counter].ID, new Transport.Movable(vehiclearray[counter]));
          }

          // Set all colours
          for (counter = 0; counter < vehicles.Count; counter++)
          {
            vehiclearray[counter].WinColour = vehicles[counter].VehicleColor;
          }

          SimulationModelInfo simModel = SimulationModelInfoList.Find(si => si.ModelData.ModelID.Equals(modelData.ModelID));

          AnimationWindow.AddSimulationModel(simModel, simulationID, layout, vehiclearray, elements);
          AnimationWindow.Show();
        }
        catch (Exception)
        {
          // On any failure the animation window reference is dropped and the exception is rethrown
          // to the caller.
          AnimationWindow = null;
          throw;
        }
      }

      // Plugin work modes are handed the simulator instance and the simulation start date.
      if (modelData.Settings.WorkModeInfo.IsFromPlugin)
      {
        //WorkManagerPlugin
        modelData.WorkManagerPlugin.SetSimulationModel(Simulator.Instance, modelData.Settings.SimStartDate);
      }

      // Start recording if Record button is checked
      if (ribbonButtonRecord.Pressed)
      {
        // The layout built for the animation is reused; it is built here only when animation was
        // off.
        if (layout == null)
        {
          layout = SimulationModelManager.CreateAnimationLayout(modelData);
        }
        simRecorder = new Extensions.SimRecorder(layout, modelData, SimulationModelInfoList.Find(si => si.ModelData.ModelID.Equals(modelData.ModelID)).ModelName);
        // The recorder takes the place of the simulator's 3D engine, with update settings 10000
        // and true.
        Simulator.Instance.Set3DEngine(simRecorder as I3DEngine);
        Simulator.Instance.Set3DEngineUpdates(10000, true);
      }
    }
    #endregion

    /// <summary>
    /// The key goes first to the active subscreen, or to its dock area control when several
    /// simulations are allowed. The shortcuts below run only if that left the key unhandled.
    /// </summary>
    private void MainForm_KeyUp(object sender, KeyEventArgs e)
    {
      if (UseDockableControls == false)
      {
        if (SubTabs[(int)ScreenAreaToUse.Content] == null)
          return;

        (SubTabs[(int)ScreenAreaToUse.Content].TabPages[SubTabs[(int)ScreenAreaToUse.Content].SelectedIndex].Controls[0]
          as Forms.SubScreenBase).KeyDownPressed(e);
      }
      else
      {
        if (AllowSeveralSimulations)
        {
          (c1DockingTab1.TabPages[c1DockingTab1.SelectedIndex].Controls[0] as DockControls.SubScreenDockAreaControl).KeyDownPressed(e);
        }
        else
        {
          (c1DockingTab1.TabPages[c1DockingTab1.SelectedIndex].Controls[0] as Forms.SubScreenBase).KeyDownPressed(e);
        }
      }
      
      if (!e.Handled)
      {
        switch (e.KeyCode)
        {
          // Shortcuts that test !e.Control || !e.Alt need both Ctrl and Alt; the others check
          // their own modifiers. Ctrl+Alt+F5 casts the first work manager plugin and asks its
          // scheduler client to schedule, so that plugin must be of that type.
          case Keys.F5:
            if (!e.Control || !e.Alt)
              break;
            //For checking garage state
            string roottask;
            ((IMOService.WorkManagement)WorkManagerPlugins[0]).schedulerClient.Schedule(out roottask);
            break;
          case Keys.F10:
            if (!e.Control || !e.Alt)
              break;
            ShowForm(Forms.SubScreenBase.FormTypeEnum.OutputLayoutStatistics);
            break;
          case Keys.Q:
            if (!e.Control || !e.Alt)
              break;
            // Ctrl+Alt+Q opens the availability dialog for the current model.
            Dialog_boxes.AdjustAvailabilityForm adjust = new Dialog_boxes.AdjustAvailabilityForm(CurrentModel.ModelData);
            if (adjust.ShowDialog(this) != DialogResult.OK)
              break;
            //Adjust checked: save vehicles to trigger ReloadSchedulingModel
            CurrentModel.ModelData.Vehicles = CurrentModel.ModelData.Vehicles;
            break;
          case Keys.F9:
            if (e.Control)
            {
              // Ctrl+F9 edits segment lengths on OK, then reloads the Planning subscreen, found by
              // scanning for the first subscreen of that type.
              Dialog_boxes.SegmentLength dialog = new Dialog_boxes.SegmentLength(CurrentModel.ModelData);
              if (dialog.ShowDialog() != DialogResult.OK)
                break;

              int counter = 0;
              for (; counter < CurrentModel.SubScreensForSimulation.Count; counter++)
              {
                if (CurrentModel.SubScreensForSimulation[counter].FormType == Forms.SubScreenBase.FormTypeEnum.Planning)
                  break;
              }
              (CurrentModel.SubScreensForSimulation[counter] as Forms.PlanningForm).LoadData(CurrentModel.ModelData);
            }
            break;
          case Keys.H:
            // Ctrl+H subtracts each vehicle's mobilization time from all values of its activity
            // time distributions. Haulers and trucks lose the full time, other types that time
            // divided by 4.6, and results below zero become zero. For example, mobilize 92 and a
            // value of 50 give about 30 for a non-hauler and 0 for a truck.
            if (e.Control == true && CurrentModel.ModelData.Vehicles != null)
            {
              MineVehicle curVeh = null;
              int mobilize = 0; //Time in seconds
              for (int vehCounter = 0; vehCounter < CurrentModel.ModelData.Vehicles.Count; vehCounter++)
              {
                curVeh = CurrentModel.ModelData.Vehicles[vehCounter];
                mobilize = curVeh.GetMobilizationTime(MobilizeEnum.Mobilize);
                if (mobilize > 0 && curVeh.ActivityTimes != null)
                {
                  List<DistributionInfo> lstDistributions = new List<DistributionInfo>(curVeh.ActivityTimes.GetAllDistributions(true));
                  if (lstDistributions != null)
                  {
                    for (int distributionCounter = 0; distributionCounter < lstDistributions.Count; distributionCounter++)
                    {
                      for (int distavgCounter = 0; distavgCounter < lstDistributions[distributionCounter].ValueList.Length; distavgCounter++)
                      {
                        if (curVeh.Type == MineVehicle.VehicleTypeEnum.Hauler || curVeh.Type == MineVehicle.VehicleTypeEnum.Truck)
                        {
                          lstDistributions[distributionCounter].ValueList[distavgCounter] -= mobilize;
                        }
                        else
                        {
                          lstDistributions[distributionCounter].ValueList[distavgCounter] -= mobilize / 4.6;
                        }
                        if (lstDistributions[distributionCounter].ValueList[distavgCounter] < 0)
                        {
                          lstDistributions[distributionCounter].ValueList[distavgCounter] = 0;
                        }
                      }
                    }
                  }
                }
              }
            }
            break;
          case Keys.P:
            if (e.Control)
            {
              // _debug functionalitet
              DebugInfo debugsettings = SimulationModelManager.DebugSettings;
              if (debugsettings == null)
              {
                debugsettings = new DebugInfo();
              }
              Dialog_boxes.DebugForm dbgForm = new Dialog_boxes.DebugForm(CurrentModel.ModelData, debugsettings);
              if (dbgForm.ShowDialog() == DialogResult.OK)
              {
                SimulationModelManager.DebugSettings = dbgForm.Debug;
              }
            }
            break;
          case Keys.N:
            if (e.Control == true && e.Alt == true)
            {
              // Ctrl+Alt+N opens the layout viewer. It is created once, and the subscreens' static
              // callbacks for section selection and layout refresh are wired to it.
              if (layoutViewForm == null)
              {
                layoutViewForm = new Forms.LayoutViewForm();
                layoutViewForm.FormClosing += new FormClosingEventHandler(layoutViewForm_FormClosing);
                Forms.SubScreenBase.SelectSectionInLayoutViewerCallback = layoutViewForm.SelectSection;
                Forms.SubScreenBase.LayoutModifiedCallback = layoutViewForm.Refresh;
                layoutViewForm.LoadData(CurrentModel.ModelData);
              }
              if (!layoutViewForm.Visible)
              {
                layoutViewForm.Show();
              }
            }
            break;
          case Keys.F8:
            if (e.Control == true && e.Alt == true)
            {
              ShowForm(Forms.SubScreenBase.FormTypeEnum.OutputProduction);
            }
            break;
        }
      }
    }

    /// <summary>
    /// Clears the static callbacks so subscreens stop calling into the closing viewer, and drops
    /// the reference so the next Ctrl+Alt+N builds a new one.
    /// </summary>
    private void layoutViewForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      Forms.SubScreenBase.SelectSectionInLayoutViewerCallback = null;
      Forms.SubScreenBase.LayoutModifiedCallback = null;
      layoutViewForm = null;
    }

  }

}
