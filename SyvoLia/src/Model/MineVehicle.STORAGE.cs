using System;
using System.Drawing;
using System.Runtime.Serialization;
using SimBasics;

namespace SyvoLia.Baseclasses
{
    public partial class MineVehicle
    {
        /// <summary>
        /// Number of sub states the time statistics report, TrafficTime (1) to AutonomousWorkTimeOutsideShift.
        /// </summary>
        public static readonly int NumberOfSubTimeStatisticTypes = (int)global::SyvoLia.Baseclasses.VehicleSubStateEnum.AutonomousWorkTimeOutsideShift;
        /// <summary>
        /// True when a 3D model of this vehicle type is stored in the database.
        /// </summary>
        public bool Has3DData;
        /// <summary>
        /// The 3D model, loaded from the database when first needed.
        /// </summary>
        [NonSerialized]
        public VehicleModel Vehicle3DModelData;
        /// <summary>
        /// Distance from the front of the vehicle to its pivot point.
        /// </summary>
        public double PivotPointPlacementFromFront;
        /// <summary>
        /// Row id of the vehicle in the database, 0 before it is saved.
        /// </summary>
        public int DBID;
        /// <summary>
        /// True when the vehicle has changed since it was last saved.
        /// </summary>
        public bool ModifiedNotSaved;
        /// <summary>
        /// Id of the vehicle type, shared by copies of one defined vehicle.
        /// </summary>
        public Guid TypeGUID = Guid.NewGuid();
        /// <summary>
        /// Id of the shift schedule the vehicle works after, Guid.Empty for none.
        /// </summary>
        public Guid ShiftScheduleGUID;
        /// <summary>
        /// Id of the operator cost of the vehicle, Guid.Empty for none.
        /// </summary>
        public Guid OperatorCostGUID;
        /// <summary>
        /// Operator cost per hour when no operator cost is chosen.
        /// </summary>
        public double OperatorCostEasy;
        /// <summary>
        /// Percent of the shift the vehicle is used.
        /// </summary>
        public int ShiftUtilization = 100;
        /// <summary>
        /// True when the vehicle takes part in the simulation.
        /// </summary>
        public bool IsActive = true;
        /// <summary>
        /// Category of the vehicle, 1 for vehicles of the central database.
        /// </summary>
        public int VehicleCategory;
        /// <summary>
        /// Colour the vehicle is drawn with.
        /// </summary>
        public Color VehicleColor = Color.Yellow;
        /// <summary>
        /// Costs of the vehicle.
        /// </summary>
        public CostInformationList Costs = new CostInformationList();
        /// <summary>
        /// Costs of the vehicle as calculated after a simulation.
        /// </summary>
        public VehicleOutputCostInfo OutputCost = new VehicleOutputCostInfo();
        /// <summary>
        /// The resource pools the vehicle belongs to.
        /// </summary>
        public ResourcePoolInformationList ResourcePools = new ResourcePoolInformationList();

        /// <summary>
        /// Sets the id of the vehicle and of its type.
        /// </summary>
        public void SetGUID(Guid id, Guid typeID)
        {
            SetID(id);
            TypeGUID = typeID;
        }

        /// <summary>
        /// Gives the vehicle a new id; its type id stays.
        /// </summary>
        public void GenerateNewUniqueIdentifier()
        {
            SetGUID(Guid.NewGuid(), TypeGUID);
        }

        void AddStorageValues(SerializationInfo info)
        {
            info.AddValue("stHas3D", Has3DData);
            info.AddValue("stPivot", PivotPointPlacementFromFront);
            info.AddValue("stDBID", DBID);
            info.AddValue("stType", TypeGUID);
            info.AddValue("stShift", ShiftScheduleGUID);
            info.AddValue("stOpCost", OperatorCostGUID);
            info.AddValue("stOpCostEasy", OperatorCostEasy);
            info.AddValue("stShiftUtil", ShiftUtilization);
            info.AddValue("stActive", IsActive);
            info.AddValue("stCategory", VehicleCategory);
            info.AddValue("stColor", VehicleColor);
            info.AddValue("stCosts", Costs);
            info.AddValue("stOutputCost", OutputCost);
            info.AddValue("stPools", ResourcePools);
            info.AddValue("stAutomation", AutomationSettings);
            info.AddValue("stConsumables", Consumables);
            info.AddValue("stMicro", MicroAvailability);
            info.AddValue("stPM", PMscheduleData);
            info.AddValue("stUserActs", UserDefinedActivities);
            info.AddValue("stActs", ActivityInfoList);
        }

        void GetStorageValues(SerializationInfo info)
        {
            Has3DData = info.GetBoolean("stHas3D");
            PivotPointPlacementFromFront = info.GetDouble("stPivot");
            DBID = info.GetInt32("stDBID");
            TypeGUID = (Guid)info.GetValue("stType", typeof(Guid));
            ShiftScheduleGUID = (Guid)info.GetValue("stShift", typeof(Guid));
            OperatorCostGUID = (Guid)info.GetValue("stOpCost", typeof(Guid));
            OperatorCostEasy = info.GetDouble("stOpCostEasy");
            ShiftUtilization = info.GetInt32("stShiftUtil");
            IsActive = info.GetBoolean("stActive");
            VehicleCategory = info.GetInt32("stCategory");
            VehicleColor = (Color)info.GetValue("stColor", typeof(Color));
            Costs = (CostInformationList)info.GetValue("stCosts", typeof(CostInformationList));
            OutputCost = (VehicleOutputCostInfo)info.GetValue("stOutputCost", typeof(VehicleOutputCostInfo));
            ResourcePools = (ResourcePoolInformationList)info.GetValue("stPools", typeof(ResourcePoolInformationList));
            AutomationSettings = (AutomationInfo)info.GetValue("stAutomation", typeof(AutomationInfo));
            // A vehicle saved before these were written has none of them.
            foreach (SerializationEntry entry in info)
                if (entry.Name == "stConsumables")
                    Consumables = (ConsumablesValues)entry.Value;
                else if (entry.Name == "stMicro")
                    MicroAvailability = (Availability)entry.Value;
                else if (entry.Name == "stPM")
                    PMscheduleData = (PMScheduleMulti)entry.Value;
                else if (entry.Name == "stUserActs")
                    UserDefinedActivities = (System.Collections.Generic.List<ActivityInfoForUserActivity>)entry.Value;
                else if (entry.Name == "stActs")
                    ActivityInfoList = (ActivityInfoList)entry.Value;
        }
    }
}
