/*
 * Wraps an AdvancedDrillrigVehicle simulation object as a graphic vehicle. Every property is
 * forwarded to the inner vehicle, one property box is kept at a time, and the penetration-rate
 * list is kept in step with the defined bit materials. One extra property, boom length, is added
 * to the base report tree under a fixed GUID string. GetStructure lists it, while GetValue and
 * SetValue match that GUID at the given tree index and pass any other GUID to the base. Operator
 * cost is multiplied by the operator count unless positioning is automatic.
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
  public class AdvancedGraphicDrillRig : GraphicVehicle, ISerializable, ISimStat
  {
    private PropertyAllAdvancedDrillrig pbAll;
    private PropertySmallAdvancedDrillrig pbSmall;
    /// <summary>
    /// This is compared with Guid.ToString(), which yields the lowercase hyphenated form. The
    /// constant must stay in that form, or GetValue and SetValue never match it.
    /// </summary>
    private const string GuidBoomLength = "4b054458-7b69-4a15-938a-3adf1be26c7a";

    #region CTOR
    public AdvancedGraphicDrillRig(string name, int id) 
    {
      // The inner vehicle is created first, because every property here forwards to m_SimVehicle.
      m_SimVehicle = new AdvancedDrillrigVehicle(false, id);
      m_SimVehicle.Name = name;
      Type = VehicleTypeEnum.AdvancedDrillRig;

      (SimVehicle as AdvancedDrillrigVehicle).PenetrationRates = new GraphicPenetrationRateInfoList();
      // This runs after PenetrationRates is assigned because it reads and fills that list, adding
      // a 0.0 rate for each defined bit material.
      MaterialListChange(DataStorage.Instance.DefinedMaterials);
    }

    /// <summary>
    /// GetObjectData adds nothing to the base, so nothing extra is read here.
    /// </summary>
    protected AdvancedGraphicDrillRig(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
    #endregion

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
    }

    public override Control GetPropertyBoxAll(DirtyDelegate setDirty, ToolTip toolTip)
    {
      // At most one box field is non-null afterward; the NameChange delegate lets the box rename
      // the vehicle.
      pbAll = new PropertyAllAdvancedDrillrig(this, toolTip, setDirty, new NameChangeDelegate(NameChange));
      SetDirty = setDirty;
      pbSmall = null;
      return pbAll;
    }

    public override PropertyBox GetPropertyBoxSmall(DirtyDelegate setDirty, ShowPMPropertiesDelegate pmCallback, ToolTip toolTip, LicenseEnum license)
    {
      pbSmall = new PropertySmallAdvancedDrillrig(this, setDirty, toolTip, pmCallback);
      SetDirty = setDirty;
      pbAll = null;
      return pbSmall;
    }

    /// <summary>
    /// BigPropertyBox returns the full box's SaveData result. General checks rates against the
    /// layout's consumables. The result is true only when Error stays empty.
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
            // The dictionary keys become ints in enumeration order. With no dictionary,
            // consumablesUsed stays null for Verify.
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

    /// <summary>
    /// Only the small box is saved here, and its error text is dropped. The full box is saved
    /// through Verify with BigPropertyBox.
    /// </summary>
    public override void SaveData()
    {
      if (pbAll != null) return;
      if (pbSmall != null)
      {
        string smallPropertyError = "";
        pbSmall.SaveData(out smallPropertyError);
      }
    }

    /// <summary>
    /// The base fills OutputCost first. Without automatic positioning, OperatorCost is multiplied
    /// by Operators; for example, 100 with 3 operators becomes 300. With automatic positioning the
    /// base figure stands.
    /// </summary>
    public override void CalculateOutputCosts(DateTime start, DateTime end, ReportLengthEnum reportLength, int shiftsPerWeek, double hoursPerShift)
    {
      base.CalculateOutputCosts(start, end, reportLength, shiftsPerWeek, hoursPerShift);

      if(!this.AutomaticPositioning)
        this.OutputCost.OperatorCost *= this.Operators;
    }

    private void NameChange(GraphicVehicle veh, string newName)
    {
      Name = newName;
    }

    internal override void UpdateFromOtherVehicle(GraphicVehicle veh)
    {
      base.UpdateFromOtherVehicle(veh);
      // veh must be an AdvancedGraphicDrillRig, or this cast throws InvalidCastException.
      AdvancedGraphicDrillRig copyVeh = (AdvancedGraphicDrillRig)veh;

      // Elements are copied into this vehicle's own TimeData, with the length taken from this
      // vehicle's array.
      for (int i = 0; i < TimeData.Length; i++)
        TimeData[i] = copyVeh.TimeData[i];

      Booms = copyVeh.Booms;
      DrillSlack = copyVeh.DrillSlack;
      TimeVariationPercent = copyVeh.TimeVariationPercent;
      BoomLength = copyVeh.BoomLength;
      Operators = copyVeh.Operators;
      AutomaticPositioning = copyVeh.AutomaticPositioning;
      AutomaticRodHandling = copyVeh.AutomaticRodHandling;
    }

    internal override void MaterialListChange(GraphicMaterialList list)
    {
      base.MaterialListChange(list);

      // Rates whose bit ID is no longer a material are removed. The i-- keeps the loop on the
      // element that shifted into the freed slot.
      for (int i = 0; i < this.PenetrationRates.Count; i++)
      {
        if (list.FindMaterial(this.PenetrationRates[i].DrillBitID) == null)
          this.PenetrationRates.RemoveAt(i--);
      }

      // The result may be null, and then nothing is added. Otherwise each bit without a rate gets
      // a new one at 0.0.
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
    /// This value is exposed to the report tree through GuidBoomLength in GetStructure, GetValue
    /// and SetValue.
    /// </summary>
    public double BoomLength
    {
      get { return ((AdvancedDrillrigVehicle)m_SimVehicle).BoomLength; }
      set { ((AdvancedDrillrigVehicle)m_SimVehicle).BoomLength = value; }
    }

    public double DrillSlack
    {
      get { return ((AdvancedDrillrigVehicle)m_SimVehicle).DrillSlack; }
      set { ((AdvancedDrillrigVehicle)m_SimVehicle).DrillSlack = value; }
    }

    public int Booms
    {
      get { return ((AdvancedDrillrigVehicle)m_SimVehicle).Booms; }
      set { ((AdvancedDrillrigVehicle)m_SimVehicle).Booms = value; }
    }

    public bool AutomaticPositioning
    {
      get { return ((AdvancedDrillrigVehicle)m_SimVehicle).AutomaticPositioning; }
      set { ((AdvancedDrillrigVehicle)m_SimVehicle).AutomaticPositioning = value; }
    }

    public int Operators
    {
      get { return ((AdvancedDrillrigVehicle)m_SimVehicle).Operators; }
      set { ((AdvancedDrillrigVehicle)m_SimVehicle).Operators = value; }
    }

    public double[] TimeData
    {
      get { return ((AdvancedDrillrigVehicle)m_SimVehicle).TimeData; }
    
    }

    public GraphicPenetrationRateInfoList PenetrationRates
    {
      get { return (GraphicPenetrationRateInfoList)((AdvancedDrillrigVehicle)m_SimVehicle).PenetrationRates; }
    }

    public bool AutomaticRodHandling
    {
      get { return ((AdvancedDrillrigVehicle)m_SimVehicle).AutomaticRodHandling; }
      set { ((AdvancedDrillrigVehicle)m_SimVehicle).AutomaticRodHandling = value; }
    }

    public double TimeVariationPercent
    {
      get { return ((AdvancedDrillrigVehicle)m_SimVehicle).TimeVariationPercent; }
      set { ((AdvancedDrillrigVehicle)m_SimVehicle).TimeVariationPercent = value; }
    }

    public override object GetValue(List<CommonInfo> treeInfo, int atIndex)
    {
      // The GUID at atIndex is read and atIndex is advanced. On no match it is stepped back, so
      // the base gets the index it was called with. For example, a call with 2 reads index 2,
      // atIndex becomes 3, and the base receives 2.
      string guidString = treeInfo[atIndex++].GUID.ToString();

      switch (guidString)
      {
        case GuidBoomLength:
          return BoomLength;
        default:
          return base.GetValue(treeInfo, --atIndex);

      }
    }

    public override CommonInfoList GetStructure(List<CommonInfo> treeInfo, int atIndex, ReportType reportType)
    {
      // A list is built when there is no path, when atIndex is past the path's end, or when the
      // entry at atIndex is this type's GUID. It is the base list plus one Property entry for boom
      // length. Any other path throws.
      if (treeInfo == null || atIndex >= treeInfo.Count || treeInfo[atIndex].GUID == TypeGUID)
      {
        CommonInfoList generalList = base.GetStructure(treeInfo, atIndex, reportType);

        CommonInfo boomLength = new CommonInfo(InfoEnum.Property, "Boom length", new Guid(GuidBoomLength), DirectionEnum.None, null);

        generalList.Add(boomLength);

        return generalList;
      }

      throw new Exception("Undefined index for get structure!");
    }

    public override void SetValue(List<CommonInfo> treeInfo, int atIndex, object Value)
    {
      // Unlike GetValue, the index is not advanced. The GUID at atIndex selects the property to
      // set.
      string guidString = treeInfo[atIndex].GUID.ToString();

      switch (guidString)
      {
        case GuidBoomLength:
          BoomLength = Convert.ToDouble(Value);
          break;
        default:
          base.SetValue(treeInfo, atIndex, Value);
          break;

      }
    }

    public enum TimeTypeEnum {
      HoleTransfer,
      BitChange
    };

  }
}
