using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using MineSimulator.Forms;
using SimBasics;
using SyvoLia.Baseclasses;

namespace MineSimulator
{
  /// <summary>
  /// One simulation model open in the main window: its data, its sub-screens and how it was saved.
  /// </summary>
  public class SimulationModelInfo
  {
    public ModelDataHolder ModelData;
    public List<SubScreenBase> SubScreensForSimulation;
    public string ModelName;
    /// <summary>
    /// The save the model was opened from or is saved to; SaveID -1 until it is first saved.
    /// </summary>
    public History SaveInfo;
    public bool Dirty;
    public LockTypeEnum InterfaceLocked = LockTypeEnum.None;
    public PlanningItemInfoList VisibleItemsLists = new PlanningItemInfoList();
    public DateTime SimulationStartedAt;

    public SimulationModelInfo(ModelDataHolder modelData, string modelName)
    {
      ModelData = modelData;
      ModelName = modelName;
      SaveInfo = new History(-1, modelName, "Mine", Environment.UserName, DateTime.Today);
    }

    /// <summary>
    /// A deep copy of the model data under a new model id; sub-screens are not copied.
    /// </summary>
    public SimulationModelInfo CloneAsNewModel()
    {
      BinaryFormatter formatter = new BinaryFormatter();
      using (MemoryStream stream = new MemoryStream())
      {
        // As LayoutData.Clone copies the layout: the drifts keep their geometry.
        ModelData.Layout.ResetBeforeSave();
        formatter.Serialize(stream, ModelData);
        stream.Position = 0;
        ModelDataHolder copy = (ModelDataHolder)formatter.Deserialize(stream);
        copy.Layout.SetReferences(false);
        copy.ModelID = Guid.NewGuid();
        SimDataStorage.SimulationModelManager.AddModel(copy);
        return new SimulationModelInfo(copy, ModelName);
      }
    }

    /// <summary>
    /// Marks the model dirty when any of its sub-screens is.
    /// </summary>
    public void CheckFormsForDirtyFlag()
    {
      if (SubScreensForSimulation != null && SubScreensForSimulation.Exists(s => s.Dirty))
      {
        Dirty = true;
      }
    }

    public override string ToString()
    {
      return SaveInfo.Savename;
    }
  }
}
