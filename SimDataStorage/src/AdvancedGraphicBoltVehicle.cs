/*
 * Wraps an AdvancedBoltVehicle simulation object as a graphic vehicle. The constructor creates the
 * inner vehicle, gives it graphic bolt-time and penetration-rate lists, and then syncs those lists
 * with the defined materials. Every property casts m_SimVehicle and forwards to it, so the data
 * lives in the simulation vehicle. Only one property box is kept at a time, and SaveData and
 * Verify act on that one. MaterialListChange keeps the bolt and rate lists in step with the
 * material list, and UpdateFromOtherVehicle copies settings from another vehicle of this class.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using SimBasics;
using SimDataStorage.PropertyBoxes;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
  [Serializable]
  public class AdvancedGraphicBoltVehicle : GraphicVehicle, ISerializable, ISimStat
  {
    /// <summary>
    /// Set by GetPropertyBoxAll and cleared by GetPropertyBoxSmall (and the reverse for pbSmall),
    /// so after either call at most one of the two fields is non-null.
    /// </summary>
    private PropertyAllAdvancedBolter pbAll;
    private PropertySmallAdvancedBolter pbSmall;

    #region CTOR
    public AdvancedGraphicBoltVehicle(string name, int id)
    {
      // The inner vehicle must exist first, because Name, Type and every property below read or
      // write through m_SimVehicle.
      m_SimVehicle = new AdvancedBoltVehicle(false, id);
      m_SimVehicle.Name = name;
      Type = VehicleTypeEnum.AdvancedBoltDrillRig;

      (SimVehicle as AdvancedBoltVehicle).BoltData = new GraphicBoltTimeDataList();
      (SimVehicle as AdvancedBoltVehicle).PenetrationRates = new GraphicPenetrationRateInfoList();
      // Runs last because it walks BoltData and PenetrationRates, which the two lines above
      // assign. It fills them with one entry per bolt-type material and one rate per bit material.
      MaterialListChange(DataStorage.Instance.DefinedMaterials);
    }

    /// <summary>
    /// GetObjectData writes nothing beyond the base, so this constructor has nothing extra to read.
    /// </summary>
    protected AdvancedGraphicBoltVehicle(SerializationInfo info, StreamingContext context)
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
      // The NameChange delegate lets the box rename this vehicle through the Name property.
      pbAll = new PropertyAllAdvancedBolter(this, toolTip, setDirty, new NameChangeDelegate(NameChange));
      SetDirty = setDirty;
      pbSmall = null;
      return pbAll;
    }

    public override PropertyBox GetPropertyBoxSmall(DirtyDelegate setDirty, ShowPMPropertiesDelegate pmCallback, ToolTip toolTip, LicenseEnum license)
    {
      pbSmall = new PropertySmallAdvancedBolter(this, setDirty, toolTip, pmCallback);
      SetDirty = setDirty;
      pbAll = null;
      return pbSmall;
    }

    /// <summary>
    /// For BigPropertyBox the result and Error come from the full box's SaveData. For General,
    /// penetration rates are checked against the consumables used in the layout. The method returns
    /// true only when Error is still empty, so any text appended means failure.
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
            // The dictionary keys are converted to ints in enumeration order; for example, keys 3
            // and 7 give {3, 7}. When the dictionary is null, consumablesUsed stays null and is
            // passed on as null.
            if (GraphicLayout.UniqueConsumablesUsed != null)
            {
              consumablesUsed = new int[GraphicLayout.UniqueConsumablesUsed.Count];
              System.Collections.IDictionaryEnumerator myEnumerator = GraphicLayout.UniqueConsumablesUsed.GetEnumerator();

              int i = 0;
              while (myEnumerator.MoveNext())
                consumablesUsed[i++] = Convert.ToInt32(myEnumerator.Key);
            }
            // The vehicle name prefixes the rate error, giving text such as "Vehicle Rig1:"
            // followed by the list's own message.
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
    /// Only the small box is saved here, and its error text is discarded. When the full box is
    /// active the method returns at once; that box's SaveData is reached through Verify with
    /// BigPropertyBox.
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

    private void NameChange(GraphicVehicle veh, string newName)
    {
      Name = newName;
    }

    public override void ChangeFaceProfiles(object faceObj, bool add)
    {
      base.ChangeFaceProfiles(faceObj, add);

      if (add)
      {
        GraphicFaceProfile face = (GraphicFaceProfile)faceObj;
        int type = SimVehicle.ActivityTimes.DistributionType;
      }
      else
      {
        int index = (int)faceObj;
      }
    }

    internal override void MaterialListChange(GraphicMaterialList list)
    {
      // Four passes follow: drop bolt entries whose material is gone, add bolt entries for new
      // bolt-type materials, drop rates whose bit is gone, and add rates for new bits.
      base.MaterialListChange(list);

      GraphicMaterialInfo mi = null;
      GraphicBoltTimeData boltData = null;
      for (int i = 0; i < BoltData.Count; i++)
      {
        boltData = (GraphicBoltTimeData)BoltData[i];
        // RemoveAt with i-- keeps the index on the element that slid down. For example, removing
        // index 2 of 5 makes the next check look at the old index 3, now at position 2.
        if (list.FindMaterial(boltData.MaterialGUID) == null)
          BoltData.RemoveAt(i--);
      }

      for (int i = 0; i < list.Count; i++)
      {
        mi = (GraphicMaterialInfo)list[i];
        if (mi.Type == MaterialInfo.MaterialType.Bolt || mi.Type == MaterialInfo.MaterialType.Dowel || mi.Type == MaterialInfo.MaterialType.Headed_Bolt)
        {
          // FindBolt by GUID stops a second entry being added for a material that is already
          // listed.
          if (BoltData.FindBolt(mi.GUID) == null)
            BoltData.Add(new GraphicBoltTimeData(mi));
        }          
      }

      for (int i=0;i<this.PenetrationRates.Count;i++)
      {
        // Bolt entries are matched by material GUID, but rates are matched by the bit's ID.
        if (list.FindMaterial(this.PenetrationRates[i].DrillBitID) == null)
          this.PenetrationRates.RemoveAt(i--);
      }

      // This overload may return null. In that case no rates are added; otherwise each bit without
      // a rate gets one at 0.0.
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

    internal override void UpdateFromOtherVehicle(GraphicVehicle veh)
    {
      base.UpdateFromOtherVehicle(veh);
      // veh must be an AdvancedGraphicBoltVehicle, or this cast throws InvalidCastException.
      AdvancedGraphicBoltVehicle copyVeh = (AdvancedGraphicBoltVehicle)veh;

      // Elements are copied into this vehicle's own arrays, with the loop length taken from this
      // vehicle's array.
      for(int i=0;i<TimeData.Length;i++)
        TimeData[i] = copyVeh.TimeData[i];

      for (int i = 0; i < CementData.Length; i++)
        CementData[i] = copyVeh.CementData[i];

      //Copy boltdata
      MemoryStream stream = new MemoryStream();
      // A binary serialize/deserialize round trip gives this vehicle its own copy of the bolt
      // list, so the two vehicles share no entries afterward. If it fails, the message goes to the
      // console and the previous BoltData is kept, because the assignment only runs after
      // Deserialize succeeds.
      BinaryFormatter bf = new BinaryFormatter();

      try
      {
        bf.Serialize(stream, copyVeh.BoltData);
        stream.Position = 0;
        ((AdvancedBoltVehicle)m_SimVehicle).BoltData = (GraphicBoltTimeDataList)bf.Deserialize(stream);
        stream.Close();
      }
      catch (Exception exc)
      {
        if (stream != null && stream.CanRead)
          stream.Close();
        Console.WriteLine(exc.Message);
      }

      this.WorkSpanLength = copyVeh.WorkSpanLength;
      this.TimeVariationPercent = copyVeh.TimeVariationPercent;
      this.MaxBoltsInCarousel = copyVeh.MaxBoltsInCarousel;
    }

    /// <summary>
    /// Like the properties below, this casts m_SimVehicle to AdvancedBoltVehicle and keeps no local
    /// copy.
    /// </summary>
    public double[] CementData
    {
      get { return ((AdvancedBoltVehicle)m_SimVehicle).CementData; }
    }

    public GraphicBoltTimeDataList BoltData
    {
      // The cast to the graphic list type matches what the constructor and UpdateFromOtherVehicle
      // assign to the inner vehicle.
      get { return (GraphicBoltTimeDataList)((AdvancedBoltVehicle)m_SimVehicle).BoltData; }
    }

    public double[] TimeData
    {
      get { return ((AdvancedBoltVehicle)m_SimVehicle).TimeData; }

    }

    public GraphicPenetrationRateInfoList PenetrationRates
    {
      get { return (GraphicPenetrationRateInfoList)((AdvancedBoltVehicle)m_SimVehicle).PenetrationRates; }
    }

    public double PossibleWorkDistance
    {
      get { return ((AdvancedBoltVehicle)m_SimVehicle).PossibleWorkDistance; }
      set { ((AdvancedBoltVehicle)m_SimVehicle).PossibleWorkDistance = value; }
    }

    public double DrillSlack
    {
      get { return ((AdvancedBoltVehicle)m_SimVehicle).DrillSlack; }
      set { ((AdvancedBoltVehicle)m_SimVehicle).DrillSlack = value; }
    }

    public double WorkSpanLength
    {
      get { return ((AdvancedBoltVehicle)m_SimVehicle).WorkSpanLength; }
      set { ((AdvancedBoltVehicle)m_SimVehicle).WorkSpanLength = value; }
    }

    public double TimeVariationPercent
    {
      get { return ((AdvancedBoltVehicle)m_SimVehicle).TimeVariationPercent; }
      set { ((AdvancedBoltVehicle)m_SimVehicle).TimeVariationPercent = value; }
    }


    public int MaxBoltsInCarousel
    {
      get { return ((AdvancedBoltVehicle)m_SimVehicle).MaxBoltsInCarousel; }
      set { ((AdvancedBoltVehicle)m_SimVehicle).MaxBoltsInCarousel = value; }
    }
  }
}
