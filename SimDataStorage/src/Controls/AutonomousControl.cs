/*
 * A user control that edits whether one vehicle can work autonomously and the time distribution
 * for extra repairs in that mode. LoadData stores the vehicle and model data and picks the list to
 * edit, while PrintData fills the checkbox, grid and combo box only once the Load handler has set
 * ControlLoaded, so whichever of the two runs last does the filling. User edits mark the control
 * Dirty only while EnableEvents is true, and SaveData writes back to the vehicle only when Dirty
 * is set.
 */
using System;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using static SyvoLia.Baseclasses.DistributionInfo;

namespace SimDataStorage.Controls
{
  public partial class AutonomousControl : UserControl
  {
    /// <summary>
    /// Set by edits while EnableEvents is true and read by SaveData; nothing here clears it.
    /// </summary>
    public bool Dirty;
    /// <summary>
    /// False while controls are filled from code, so those changes do not count as edits.
    /// </summary>
    bool EnableEvents;

    /// <summary>
    /// Working list edited through the combo box and grid; it reaches the vehicle only in SaveData.
    /// </summary>
    private DistributionInfoList extraRepairTime;
    protected ModelDataHolder ModelData;
    /// <summary>
    /// Set by the Load handler; until then PrintData does nothing.
    /// </summary>
    bool ControlLoaded = false;
    MineVehicle TheVehicle;
    

    public AutonomousControl()
    {
      InitializeComponent();
      // The combo box gets one item per enum value, so SelectDistributionType can find any type.
      FillDistributionTypes();
    }


    private void ControlValueChanged(object sender, EventArgs e)
    {
      if (EnableEvents)
      {
        Dirty = true;
      }
    }
    private void FillDistributionTypes()
    {
      // The cast to int[] relies on the enum's underlying type being int.
      int[] distributioinEnumValues = (int[])Enum.GetValues(typeof(DistributionInfo.DistributionEnum));

      for (int i = 0; i < distributioinEnumValues.Length; i++)
      {
        comboBoxDistributionType.Items.Add(new DistributionInfoForPresentation((DistributionInfo.DistributionEnum)distributioinEnumValues[i],
          ((DistributionInfo.DistributionEnum)distributioinEnumValues[i]).ToString()));
      }
    }

    /// <summary>
    /// Linear search by type; if no item matches, the current selection is left as it was.
    /// </summary>
    private void SelectDistributionType(DistributionInfo.DistributionEnum distributionType)
    {
      DistributionInfoForPresentation presInfo = null;
      for (int i = 0; i < comboBoxDistributionType.Items.Count; i++)
      {
        presInfo = (DistributionInfoForPresentation)comboBoxDistributionType.Items[i];
        if (presInfo.DistributionType == distributionType)
        {
          comboBoxDistributionType.SelectedIndex = i;
          break;
        }
      }
    }

    public void LoadData(MineVehicle veh, ModelDataHolder modelData)
    {
      ModelData = modelData;
      TheVehicle = veh;

      // A vehicle without a list gets a new one preset to Fixed.
      extraRepairTime = veh.ExtraRepairTimeWhenBrokenInAutonomousOperation;
      if (extraRepairTime == null)
      {
        extraRepairTime = new DistributionInfoList(false);

        extraRepairTime.SetDistributionType(DistributionInfo.DistributionEnum.Fixed);
        
      }

      PrintData();

      EnableEvents = true;
    }


    public bool SaveData(out string error)
    {
      error = "";

      // With no edits, nothing is written and the method returns true.
      if (Dirty)
      {
        
        TheVehicle.IsAutonomous = checkBoxAutonomous.Checked;

       
        // The factor 60.0 is the same one used when the table is built in PrintData and in the
        // combo handler.
        DataStorage.Instance.SaveActivityTable(ModelData.Settings, netFlexGridFixTime, Activity.ActivityTimeTypeEnum.Real, 60.0, null);
        // An empty list is stored on the vehicle as null.
        if (extraRepairTime.Count == 0)
        {
          TheVehicle.ExtraRepairTimeWhenBrokenInAutonomousOperation = null;
        }
        else
        {
          TheVehicle.ExtraRepairTimeWhenBrokenInAutonomousOperation = extraRepairTime;
        }
      }

      if (error == "")
      {
        return true;
      }

      return false;
    }

    private void netFlexGridFixTime_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
    {
      OnControlValueChanged(sender, e);
    }
    private void PrintData()
    {
     
      if (ControlLoaded && TheVehicle != null)
      {
        checkBoxAutonomous.Checked = TheVehicle.IsAutonomous;
        
		DataStorage.Instance.CreateActivityTimeTable(ModelData, netFlexGridFixTime, extraRepairTime, Activity.ActivityTimeTypeEnum.Real, true, 60.0, false, "Fix time");

        netFlexGridFixTime.OnRowColChanged();

        // This raises SelectedIndexChanged, but the types already match, so the grid is not
        // rebuilt and Dirty is not set there.
        SelectDistributionType(extraRepairTime.DistributionType);
      }
    }
    private void comboBoxDistributionType_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (comboBoxDistributionType.SelectedIndex >= 0)
      {
        DistributionInfoForPresentation dipForPres = (DistributionInfoForPresentation)comboBoxDistributionType.SelectedItem;
        // Rebuilding only on a real change keeps the grid's values when the same type is selected
        // again.
        if (extraRepairTime.DistributionType != dipForPres.DistributionType)
        {
          Dirty = true;
          extraRepairTime.SetDistributionType(dipForPres.DistributionType);

          DataStorage.Instance.CreateActivityTimeTable(ModelData, netFlexGridFixTime, extraRepairTime, Activity.ActivityTimeTypeEnum.Real, true, 60.0, false, "Fix time");
        }
      }
    }

    private void checkBoxAutonomous_CheckedChanged(object sender, EventArgs e)
    {
      // Unchecking only disables the editors; their values stay and are still saved.
      labelExtraRepairTime.Enabled = labelTimeToFix.Enabled = comboBoxDistributionType.Enabled = netFlexGridFixTime.Enabled = checkBoxAutonomous.Checked;
      OnControlValueChanged(sender, e);
    }

    private void OnControlValueChanged(object sender, EventArgs e)
    {
      if (EnableEvents)
      {
        Dirty = true;
      }
    }

    private void AutonomousControl_Load(object sender, EventArgs e)
    {
      // Filling the controls here toggles the checkbox, so events are held off to keep Dirty
      // unset.
      EnableEvents = false;
      ControlLoaded = true;
      PrintData();
      EnableEvents = true;
    }
  }
}
