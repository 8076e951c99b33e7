/*
 * Reads older serialized vehicle lists, vehicles and shift lists through ISerializable
 * deserialization constructors and turns them into SyvoLia.Baseclasses objects.
 * OldGraphicVehicleList loads its items as plain objects plus list-wide settings, and
 * GetVehicleList later casts each item to OldMineVehicle and collects its ConvertedType into a
 * VehicleList. OldMineVehicle builds the MineVehicle from a version 6 layout. Each subclass
 * constructor calls the base constructor first, so sv is already filled when a subclass casts it
 * or adds fields.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using SyvoLia.Baseclasses;
namespace SimDataStorage {
   [Serializable()]
   public class OldGraphicVehicleList: ArrayList,ISerializable {
      /// <summary>
      /// Receives the list-wide settings read in the constructor and, on each GetVehicleList call,
      /// the converted vehicles.
      /// </summary>
      private SyvoLia.Baseclasses.VehicleList TheList = new VehicleList();
      protected OldGraphicVehicleList (SerializationInfo info, StreamingContext context) {
         int gvlVersion = 0;
         // If "gvlVersion" is absent, GetInt32 throws and the empty catch keeps the version at 0,
         // so unversioned streams take the same path as version 1.
         try {
            gvlVersion = info.GetInt32("gvlVersion");
         }catch{
         };
         // Versions 0 and 1 share one layout; any other number stops deserialization with an
         // exception.
         switch(gvlVersion) {
            case 0:
            case 1:
               // Items are stored as a count followed by keys "item0", "item1" and so on; with
               // gvlItems = 3 the loop reads item0, item1 and item2.
               int gvlItems = info.GetInt32("gvlItems");
               object gvlItem = null;
               for(int i = 0; i < gvlItems; i++) {
                  gvlItem = info.GetValue(String.Format("item{0}",i),typeof(object));
                  // Each item is kept as an untyped object; its type is only checked by the cast
                  // in GetVehicleList.
                  this.Add(gvlItem);
               }
               // These settings are written onto TheList rather than kept in this ArrayList.
               TheList.HoursPerShift = info.GetDouble("HoursPerShift");
               TheList.ShiftsPerWeek = info.GetInt32("ShiftsPerWeek");
               TheList.GeneralAvailability = info.GetInt32("GeneralAvailability");
               TheList.PMEnabled = info.GetBoolean("PMEnabled");
               TheList.AvailabilityEnabled = info.GetBoolean("AvailabilityEnabled");
               break;
            default:
               throw new Exception("Not supported version for graphic vehicle list class!");
         }
      }
      public virtual void GetObjectData (SerializationInfo info, StreamingContext context) {
      }
      /// <summary>
      /// Clears TheList first so each call rebuilds its items from this ArrayList. Any item that is
      /// not an OldMineVehicle makes the cast throw InvalidCastException. The same TheList instance
      /// is returned on every call, so callers share it.
      /// </summary>
      public SyvoLia.Baseclasses.VehicleList GetVehicleList() {
         TheList.Clear();
         OldMineVehicle vehicle = null;
         for(int i = 0; i < this.Count; i++) {
            vehicle = (OldMineVehicle)this[i];
            TheList.Add(vehicle.ConvertedType);
         }
         return TheList;
      }
   }
   [Serializable()]
   public class OldMineVehicle: ISerializable {
      /// <summary>
      /// The converted vehicle; subclasses cast it to their own vehicle type after the base
      /// constructor has set it.
      /// </summary>
      protected SyvoLia.Baseclasses.MineVehicle sv;
      protected OldMineVehicle (SerializationInfo info, StreamingContext context) {
         // A missing "gvVersion" leaves 0, which reaches the default case and throws, so only
         // streams marked version 6 load.
         int gvVersion = 0;
         try {
            gvVersion = info.GetInt32("gvVersion");
         }catch{
         };
         switch(gvVersion) {
            case 6:
               // The core vehicle is itself a serialized object under "Vehicle"; the lines below
               // set its remaining properties from separate entries.
               sv = (SyvoLia.Baseclasses.MineVehicle)info.GetValue("Vehicle",typeof(MineVehicle));
               sv.DBID = info.GetInt32("DBID");
               sv.IsActive = info.GetBoolean("Active");
               sv.OutputCost = (SyvoLia.Baseclasses.VehicleOutputCostInfo)info.GetValue("OutputCost",typeof(SyvoLia.Baseclasses.VehicleOutputCostInfo));
               sv.Costs = (SyvoLia.Baseclasses.CostInformationList)info.GetValue("CostList",typeof(SyvoLia.Baseclasses.CostInformationList));
               sv.ShiftScheduleGUID = (Guid)info.GetValue("ShiftSchedule",typeof(Guid));
               sv.ShiftUtilization = info.GetInt32("ShiftUtilization");
               sv.OperatorCostGUID = (Guid)info.GetValue("OperatorCost",typeof(Guid));
               // The stream holds this cost as an integer, which is widened to double here.
               sv.OperatorCostEasy = (double)info.GetInt32("OperatorCostEasy");
               // This GUID is held in a local until the user GUID is also read, because SetGUID
               // takes both together.
               Guid gviGUID = (Guid)info.GetValue("guid",typeof(Guid));
               sv.ResourcePools = (SyvoLia.Baseclasses.ResourcePoolInformationList)info.GetValue("gvResPools",typeof(SyvoLia.Baseclasses.ResourcePoolInformationList));
               sv.EndDate = info.GetDateTime("gvEndDate");
               sv.PrioritiseAreas = info.GetBoolean("gvPrioArea");
               sv.VehicleCategory = info.GetInt32("gvVC");
               sv.VehicleColor = (System.Drawing.Color)info.GetValue("gvVCo",typeof(System.Drawing.Color));
               Guid gvUserGUID = (Guid)info.GetValue("gvUG",typeof(Guid));
               sv.SetGUID(gviGUID,gvUserGUID);
               break;
            default:
               throw new Exception("Not supported version for graphic vehicle class!");
         }
      }
      public virtual void GetObjectData (SerializationInfo info, StreamingContext context) {
      }
      /// <summary>
      /// The vehicle that GetVehicleList adds to its result for each stored item.
      /// </summary>
      public SyvoLia.Baseclasses.MineVehicle ConvertedType {
         get {
            return sv;
         }
      }
   }
   /// <summary>
   /// Like the other subclasses with an empty body, this one only forwards to the base constructor,
   /// so its stream is read with the shared version 6 layout.
   /// </summary>
   [Serializable()] public class OldDrillrig: OldMineVehicle,ISerializable {
      protected OldDrillrig(SerializationInfo info, StreamingContext context) : base(info, context) {
      }
   }
   [Serializable()] public class OldLoader4Blast: OldMineVehicle,ISerializable {
      protected OldLoader4Blast(SerializationInfo info, StreamingContext context) : base(info, context) {
      }
   }
   [Serializable()] public class OldShotcreteVehicle: OldMineVehicle,ISerializable {
      protected OldShotcreteVehicle(SerializationInfo info, StreamingContext context) : base(info, context) {
      }
   }
   [Serializable()] public class OldConcreteVehicle: OldMineVehicle,ISerializable {
      protected OldConcreteVehicle(SerializationInfo info, StreamingContext context) : base(info, context) {
      }
   }
   [Serializable()] public class OldBoltVehicle: OldMineVehicle,ISerializable {
      protected OldBoltVehicle(SerializationInfo info, StreamingContext context) : base(info, context) {
      }
   }
   [Serializable()] public class OldCableBoltVehicle: OldMineVehicle,ISerializable {
      protected OldCableBoltVehicle(SerializationInfo info, StreamingContext context) : base(info, context) {
      }
   }
   [Serializable()] public class OldScalerVehicle: OldMineVehicle,ISerializable {
      protected OldScalerVehicle(SerializationInfo info, StreamingContext context) : base(info, context) {
      }
   }
   [Serializable()] public class OldLoaderVehicle: OldMineVehicle,ISerializable {
      protected OldLoaderVehicle(SerializationInfo info, StreamingContext context) : base(info, context) {
         // As with the base version keys, a missing "glvV" leaves the version at 0.
         int glvVersion = 0;
         try {
            glvVersion = info.GetInt32("glvV");
         }catch{
         };
         // The base constructor has already run, so sv is set; the cast throws if the stored
         // vehicle is not a LoaderVehicle.
         SyvoLia.Baseclasses.LoaderVehicle loader = (SyvoLia.Baseclasses.LoaderVehicle)this.sv;
         switch(glvVersion) {
            case 0:
               break;
            case 1:
               break;
         }
      }
   }
   [Serializable()] public class OldTruckVehicle: OldMineVehicle,ISerializable {
      protected OldTruckVehicle(SerializationInfo info, StreamingContext context) : base(info, context) {
         // A missing "gtvV" leaves the version at 0.
         int gtvVersion = 0;
         try {
            gtvVersion = info.GetInt32("gtvV");
         }catch{
         };
         switch(gtvVersion) {
            case 0:
               break;
            case 1:
               break;
         }
      }
   }
   [Serializable()] public class OldTrainVehicle: OldMineVehicle,ISerializable {
      protected OldTrainVehicle(SerializationInfo info, StreamingContext context) : base(info, context) {
      }
   }
   [Serializable()] public class OldOtherVehicle: OldMineVehicle,ISerializable {
      protected OldOtherVehicle(SerializationInfo info, StreamingContext context) : base(info, context) {
      }
   }
   [Serializable()] public class OldWaterVehicle: OldMineVehicle,ISerializable {
      protected OldWaterVehicle(SerializationInfo info, StreamingContext context) : base(info, context) {
      }
   }
   [Serializable()] public class OldContinuousMinerVehicle: OldMineVehicle,ISerializable {
      protected OldContinuousMinerVehicle(SerializationInfo info, StreamingContext context) : base(info, context) {
      }
   }
   [Serializable()] public class OldMultiFunctionalVehicle: OldMineVehicle,ISerializable {
      protected OldMultiFunctionalVehicle(SerializationInfo info, StreamingContext context) : base(info, context) {
         // The cast throws InvalidCastException if the vehicle read by the base constructor is not
         // a MultiFunctionalVehicle.
         SyvoLia.Baseclasses.MultiFunctionalVehicle mf = (SyvoLia.Baseclasses.MultiFunctionalVehicle)this.sv;
         // The functions come from their own "gmfFunctions" entry, separate from the base fields.
         mf.Functions = (SyvoLia.Baseclasses.FunctionList)info.GetValue("gmfFunctions",typeof(SyvoLia.Baseclasses.FunctionList));
      }
   }
   [Serializable()] public class OldLongHoleVehicle: OldMineVehicle,ISerializable {
      protected OldLongHoleVehicle(SerializationInfo info, StreamingContext context) : base(info, context) {
      }
   }
   [Serializable()]
   public class OldShiftScheduleList: ArrayList,ISerializable {
      protected OldShiftScheduleList (SerializationInfo info, StreamingContext context) {
         // No version key is read here, so the stream must contain "ssCount"; items follow as
         // "ssItem0", "ssItem1" and so on, each read as a Shift.
         int ssCount = info.GetInt32("ssCount");
         for(int i = 0; i < ssCount; i++) {
            this.Add(info.GetValue(String.Format("ssItem{0}",i),typeof(SyvoLia.Baseclasses.Shift)));
         }
      }
      public void GetObjectData (SerializationInfo info, StreamingContext context) {
      }
   }
   public class DatabaseUpdateInfo {
      public int ActivityCyclesSavedInVersion;
      public int VehiclesSavedInVersion;
   }
}
