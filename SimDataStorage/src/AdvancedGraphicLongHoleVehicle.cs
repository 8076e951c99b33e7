/*
 * Wraps an AdvancedLongHoleVehicle simulation object as a graphic vehicle. Its properties forward
 * to the inner vehicle, one property box is kept at a time, and the penetration-rate list is kept
 * in step with the defined bit materials. One report-tree property, max rod length, is added under
 * a fixed GUID string. GetStructure lists it, and GetValue and SetValue match that GUID at the
 * given index and pass other GUIDs to the base.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using SimBasics;
using SimDataStorage.PropertyBoxes;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
  [Serializable]
  public class AdvancedGraphicLongHoleVehicle : GraphicVehicle, ISerializable, ISimStat
  {
    private PropertyAllAdvancedLongHole pbAll;
    private PropertySmallAdvancedLongHole pbSmall;
    /// <summary>
    /// This is matched against Guid.ToString() output, which is lowercase and hyphenated, so the
    /// constant must keep that form to be found.
    /// </summary>
    private const string GuidMaxRodLength = "7862186f-b013-4067-b0a1-9e74a7e0e3c3";

    #region CTOR
    public AdvancedGraphicLongHoleVehicle(string name, int id)
    {
      // The inner vehicle comes first because Name, Type and all properties forward to
      // m_SimVehicle.
      m_SimVehicle = new AdvancedLongHoleVehicle(false,id);
      m_SimVehicle.Name = name;
      Type = VehicleTypeEnum.AdvancedLongHole;

      (SimVehicle as AdvancedLongHoleVehicle).PenetrationRates = new GraphicPenetrationRateInfoList();
      // This needs PenetrationRates assigned just above, since it adds a 0.0 rate per defined bit
      // material.
      MaterialListChange(DataStorage.Instance.DefinedMaterials);
    }

    protected AdvancedGraphicLongHoleVehicle(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
    #endregion

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }

    public override Control GetPropertyBoxAll(DirtyDelegate setDirty, ToolTip toolTip)
    {
      // Creating one box clears the other field, so SaveData and Verify see only the latest box.
      pbAll = new PropertyAllAdvancedLongHole(this, toolTip, setDirty, new NameChangeDelegate(NameChange));
      SetDirty = setDirty;
      pbSmall = null;
      return pbAll;
    }

    public override PropertyBox GetPropertyBoxSmall(DirtyDelegate setDirty, ShowPMPropertiesDelegate pmCallback, ToolTip toolTip, LicenseEnum license)
    {
      pbSmall = new PropertySmallAdvancedLongHole(this, setDirty, toolTip, pmCallback);
      SetDirty = setDirty;
      pbAll = null;
      return pbSmall;
    }

    /// <summary>
    /// BigPropertyBox returns the full box's SaveData result. General appends any rate error. Any
    /// text in Error makes the result false.
    /// </summary>
    public override bool Verify(VerifyTypeEnum type, out string Error)
    {
      Error = "";
      switch (type)
      {
        case VerifyTypeEnum.BigPropertyBox:
          return pbAll.SaveData(out Error);
        case VerifyTypeEnum.General:
          if (PenetrationRates != null)
          {
            string penetrationError = "";
            int[] consumablesUsed = null;
            // The dictionary keys are converted to ints. If the dictionary is null, Verify
            // receives a null array.
            if (GraphicLayout.UniqueConsumablesUsed != null)
            {
              consumablesUsed = new int[GraphicLayout.UniqueConsumablesUsed.Count];
              System.Collections.IDictionaryEnumerator myEnumerator = GraphicLayout.UniqueConsumablesUsed.GetEnumerator();

              int i = 0;
              while (myEnumerator.MoveNext())
                consumablesUsed[i++] = Convert.ToInt32(myEnumerator.Key);
            }
            if (!PenetrationRates.Verify(consumablesUsed, out penetrationError))
              Error += string.Format("Vehicle {0}:{1}", Name, penetrationError);
          }
          break;
      }

      if (Error != "")
        return false;
      return true;
    }

    public override void SaveData()
    {
      // The full box is saved through Verify with BigPropertyBox, so only the small box is saved
      // here, and its error text is ignored.
      if (pbAll != null) return;
      if (pbSmall != null)
      {
        string smallPropertyError = "";
        pbSmall.SaveData(out smallPropertyError);
      }
    }

    private void NameChange(GraphicVehicle veh, string newName)
    {
      Name = newName;
    }

    internal override void UpdateFromOtherVehicle(GraphicVehicle veh)
    {
      base.UpdateFromOtherVehicle(veh);
      // veh must be an AdvancedGraphicLongHoleVehicle, or the cast throws. Beyond the base, only
      // TimeData elements and TimeVariationPercent are copied.
      AdvancedGraphicLongHoleVehicle copyVeh = (AdvancedGraphicLongHoleVehicle)veh;

      for (int i = 0; i < TimeData.Length; i++)
        TimeData[i] = copyVeh.TimeData[i];

      TimeVariationPercent = copyVeh.TimeVariationPercent;      
    }

    internal override void MaterialListChange(GraphicMaterialList list)
    {
      base.MaterialListChange(list);

      // Rates whose bit ID is no longer a material are removed. The i-- rechecks the index that
      // the next element moved into.
      for (int i = 0; i < this.PenetrationRates.Count; i++)
      {
        if (list.FindMaterial(this.PenetrationRates[i].DrillBitID) == null)
          this.PenetrationRates.RemoveAt(i--);
      }

      // A null result adds nothing. Otherwise each bit without a rate gets a new one at 0.0.
      GraphicMaterialInfo[] materials = list.FindMaterial(GraphicMaterialInfo.MaterialType.Bit);
      if (materials != null)
      {
        for (int i = 0; i < materials.Length; i++)
        {
          if (this.PenetrationRates.FindPenetrationRate(materials[i].ID) == null)
          {
            this.PenetrationRates.Add(new GraphicPenetrationRateInfo(materials[i], 0.0));
          }
        }
      }
    }

    /// <summary>
    /// This value is exposed to the report tree under GuidMaxRodLength.
    /// </summary>
    public double MaximumRodLength
    {
      get { return ((AdvancedLongHoleVehicle)m_SimVehicle).MaximumRodLength; }
      set { ((AdvancedLongHoleVehicle)m_SimVehicle).MaximumRodLength = value; }
    }

    public double DrillSlack
    {
      get { return ((AdvancedLongHoleVehicle)m_SimVehicle).DrillSlack; }
      set { ((AdvancedLongHoleVehicle)m_SimVehicle).DrillSlack = value; }
    }

    public double[] TimeData
    {
      get { return ((AdvancedLongHoleVehicle)m_SimVehicle).TimeData; }

    }

    public GraphicPenetrationRateInfoList PenetrationRates
    {
      get { return (GraphicPenetrationRateInfoList)((AdvancedLongHoleVehicle)m_SimVehicle).PenetrationRates; }
    }

    public double WorkSpanLength
    {
      get { return ((AdvancedLongHoleVehicle)m_SimVehicle).WorkSpanLength; }
      set { ((AdvancedLongHoleVehicle)m_SimVehicle).WorkSpanLength = value; }
    }

    public double TimeVariationPercent
    {
      get { return ((AdvancedLongHoleVehicle)m_SimVehicle).TimeVariationPercent; }
      set { ((AdvancedLongHoleVehicle)m_SimVehicle).TimeVariationPercent = value; }
    }

    public override object GetValue(List<CommonInfo> treeInfo, int atIndex)
    {
      // atIndex is advanced after the read and stepped back on no match, so the base sees the
      // index it was called with.
      string guidString = treeInfo[atIndex++].GUID.ToString();

      switch (guidString)
      {
        case GuidMaxRodLength:
          return MaximumRodLength;
        default:
          return base.GetValue(treeInfo, --atIndex);

      }
    }

    public override CommonInfoList GetStructure(List<CommonInfo> treeInfo, int atIndex, ReportType reportType)
    {
      // Max rod length is appended to the base list when there is no path, when the index is past
      // the path's end, or when the entry there is this type's GUID. Any other path throws.
      if (treeInfo == null || atIndex >= treeInfo.Count || treeInfo[atIndex].GUID == TypeGUID)
      {
        CommonInfoList generalList = base.GetStructure(treeInfo, atIndex, reportType);

        CommonInfo maxRodLength = new CommonInfo(InfoEnum.Property, "Max rod length", new Guid(GuidMaxRodLength), DirectionEnum.None, null);

        generalList.Add(maxRodLength);

        return generalList;
      }

      throw new Exception("Undefined index for get structure!");
    }

    public override void SetValue(List<CommonInfo> treeInfo, int atIndex, object Value)
    {
      string guidString = treeInfo[atIndex].GUID.ToString();

      switch (guidString)
      {
        case GuidMaxRodLength:
          MaximumRodLength = Convert.ToDouble(Value);
          break;
        default:
          base.SetValue(treeInfo, atIndex, Value);
          break;

      }
    }
  }
}
