/*
 * Holds one vehicle cost record: a name, an ID, an investment with a write-off period and the
 * annual write-off derived from them, and hourly costs split across an eight-slot diesel array, a
 * three-slot electrical array and a separate maintenance value. CostTypeEnum values double as
 * array positions, and SetHourCost and GetHourCost translate a group and type into the right slot.
 * IDs are issued by or registered with the CUniqueID singleton. Serialization always writes
 * version 3, while the reader also accepts versions 0 to 2 and migrates layouts that kept
 * maintenance inside the diesel array.
 */
using System;
using System.Text;
using System.Runtime.Serialization;
using System.Windows.Forms;
using SimBasics;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class VehicleCost : ISerializable
    {
        #region Events and delegates

        public delegate void VehicleCostNameDelegate(VehicleCost oc);
        /// <summary>
        /// Static, so each subscriber hears name changes from every VehicleCost instance; the Name
        /// setter raises it.
        /// </summary>
        public static event VehicleCostNameDelegate VehicleCostNameChangedEvent;
        #endregion

        #region Public enums
        public enum CostGroupEnum
        {
            DieselHours,
            ElectricalHours,
            /// <summary>
            /// Spareparts shares the value of DieselHours, so both names select the diesel array.
            /// </summary>
            Spareparts = DieselHours,
        }

        /// <summary>
        /// Values 0 to 7 index DieselHourCosts, Maintenance (8) selects the separate
        /// maintenanceCost, and 9 to 11 map to ElectricalHourCosts positions 0 to 2;
        /// MaintenanceLabour is the same value as Maintenance.
        /// </summary>
        public enum CostTypeEnum
        {
            Equipment,
            Electric,
            Fuel,
            Tires,
            Other,
            Hydraulic,
            PowerTrain,
            WearTear,
            Maintenance,
            Electric2,
            Water,
            OtherElectric,
            MaintenanceLabour = Maintenance,
        }
        #endregion

        #region Fields
        private string m_Name = "New vehicle cost";
        private int m_ID = -1;

        private long m_InvestmentCost = 0; 
        private int m_WriteoffPeriod = 1;
        private long m_AnnualWriteoff = 0;

        public const int DieselHourCostCount = 8;
        public const int ElectricalHourCostCount = 3;
        protected double[] DieselHourCosts; //only 8 cost ID are used, and maintenance cost is not kept in this array! 
        protected double[] ElectricalHourCosts; //only 3 cost ID are used 

        /// <summary>
        /// Kept outside both arrays; GetHourCost and SetHourCost route Maintenance here, and
        /// SumAllHourCosts adds it to the array totals.
        /// </summary>
        protected double maintenanceCost;
        #endregion

        /// <summary>
        /// An id of zero or less asks CUniqueID for a new ID; a positive id is kept and passed to
        /// SetMinID. Both cost arrays start at full length with all zeros.
        /// </summary>
        public VehicleCost(int id)
        {
            if (id <= 0)
                m_ID = SimCore.CUniqueID.Instance.GetID();
            else
            {
                m_ID = id;
                SimCore.CUniqueID.Instance.SetMinID(id);
            }

            DieselHourCosts = new double[VehicleCost.DieselHourCostCount];
            ElectricalHourCosts = new double[VehicleCost.ElectricalHourCostCount];
        }

        #region Serialization

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        protected VehicleCost(SerializationInfo info, StreamingContext context)
        {
            // Reset the property value using the GetValue method.
            int version = 0;
            // Streams without a vcVersion entry make the lookup throw; the empty catch leaves them
            // to be read as version 0.
            try
            {
                version = info.GetInt32("vcVersion");
            }
            catch
            { }

            switch (version)
            {                
                case 0:
                    {
                        // Version 0 stored no ID or name, so a fresh ID and the name Old are
                        // assigned.
                        m_ID = SimCore.CUniqueID.Instance.GetID();
                        m_Name = "Old";
                        m_InvestmentCost = info.GetInt64("m_InvestmentCost");
                        m_WriteoffPeriod = info.GetInt32("m_WriteoffPeriod");
                        m_AnnualWriteoff = info.GetInt64("m_AnnualWriteoff");

                        ElectricalHourCosts = new double[VehicleCost.ElectricalHourCostCount];

                        DieselHourCosts = (double[])info.GetValue("HourCosts", typeof(double[]));

                        // The legacy array held maintenance at position 8, so it needs at least
                        // nine entries; the value moves to maintenanceCost and the slot is zeroed
                        // before the array is cut back to eight.
                        maintenanceCost = DieselHourCosts[VehicleCost.DieselHourCostCount];
                        DieselHourCosts[VehicleCost.DieselHourCostCount] = 0;

                        if (DieselHourCosts.Length != VehicleCost.DieselHourCostCount)
                        {
                            double[] hc = new double[VehicleCost.DieselHourCostCount];
                            Array.Copy(DieselHourCosts, 0, hc, 0, VehicleCost.DieselHourCostCount);

                            DieselHourCosts = hc;
                        }
                        
                        break;
                    }
                case 1:
                    {
                        m_ID = info.GetInt32("vcID");
                        m_Name = info.GetString("vcName");
                        m_InvestmentCost = info.GetInt64("vcInvestment");
                        m_WriteoffPeriod = info.GetInt32("vcWriteOff");
                        m_AnnualWriteoff = info.GetInt64("vcAnnualWriteOff");

                        ElectricalHourCosts = new double[VehicleCost.ElectricalHourCostCount];

                        DieselHourCosts = (double[])info.GetValue("vcHourCosts", typeof(double[]));

                        // Version 1 kept maintenance in the last slot whatever the length; e.g. a
                        // nine-entry array gives maintenance from position 8 and keeps positions 0
                        // to 7. A shorter array is zero-padded to eight slots, and the copied
                        // range is capped at eight.
                        maintenanceCost = DieselHourCosts[DieselHourCosts.Length - 1];
                        DieselHourCosts[DieselHourCosts.Length - 1] = 0;

                        if (DieselHourCosts.Length != VehicleCost.DieselHourCostCount)
                        {
                            double[] hc = new double[VehicleCost.DieselHourCostCount];
                            Array.Copy(DieselHourCosts, 0, hc, 0, Math.Min(DieselHourCosts.Length, VehicleCost.DieselHourCostCount));

                            DieselHourCosts = hc;
                        }

                        break;
                    }

                case 2:
                    {
                        m_ID = info.GetInt32("vcID");
                        m_Name = info.GetString("vcName");
                        m_InvestmentCost = info.GetInt64("vcInvestment");
                        m_WriteoffPeriod = info.GetInt32("vcWriteOff");
                        m_AnnualWriteoff = info.GetInt64("vcAnnualWriteOff");

                        // From version 2 on, maintenance has its own entry; the diesel array is
                        // still normalised to eight slots by truncating or zero-padding.
                        DieselHourCosts = (double[])info.GetValue("vcDieselHourCosts", typeof(double[]));
                        ElectricalHourCosts = (double[])info.GetValue("vcElHourCosts", typeof(double[]));

                        maintenanceCost = info.GetDouble("vcMaintCost");

                        if (DieselHourCosts.Length != VehicleCost.DieselHourCostCount)
                        {
                            double[] hc = new double[VehicleCost.DieselHourCostCount];
                            Array.Copy(DieselHourCosts, 0, hc, 0, DieselHourCosts.Length > VehicleCost.DieselHourCostCount ? VehicleCost.DieselHourCostCount : DieselHourCosts.Length);

                            DieselHourCosts = hc;
                        }
                        
                        break;
                    }

                case 3:
                    {
                        m_ID = info.GetInt32("vcID");
                        m_Name = info.GetString("vcName");
                        m_InvestmentCost = info.GetInt64("vcInvestment");
                        m_WriteoffPeriod = info.GetInt32("vcWriteOff");
                        m_AnnualWriteoff = info.GetInt64("vcAnnualWriteOff");

                        // Version 3 is taken as written, so array lengths are not checked here.
                        ElectricalHourCosts = (double[])info.GetValue("vcElHourCosts", typeof(double[]));
                        DieselHourCosts = (double[])info.GetValue("vcDieselHourCosts", typeof(double[]));

                        maintenanceCost = info.GetDouble("vcMaintCost");

                        break;
                    }

                default:
                    // Any other version number throws.
                    throw new Exception("Not supported version for vehicle cost class!");
            }

            // Runs for every accepted version, so a loaded ID is registered with CUniqueID just
            // like one passed to the constructor.
            SimCore.CUniqueID.Instance.SetMinID(m_ID);
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Always writes the current layout, which the reader's version 3 branch expects key
            // for key.
            info.AddValue("vcVersion", 3);
            
            info.AddValue("vcID", m_ID);
            info.AddValue("vcName", m_Name);
            info.AddValue("vcInvestment", m_InvestmentCost);
            info.AddValue("vcWriteOff", m_WriteoffPeriod);
            info.AddValue("vcAnnualWriteOff", m_AnnualWriteoff);

            info.AddValue("vcDieselHourCosts", DieselHourCosts);
            info.AddValue("vcElHourCosts", ElectricalHourCosts);

            info.AddValue("vcMaintCost", maintenanceCost);
        } 

        /// <summary>
        /// Round-trips through GetObjectData and the version 3 branch of the deserialization
        /// constructor, so the copy keeps this object's ID and name; the arrays are then replaced
        /// with Clone() copies so the duplicate owns its own arrays.
        /// </summary>
        internal VehicleCost Copy()
        {
            StreamingContext context = new StreamingContext(StreamingContextStates.Clone);
            SerializationInfo info = new SerializationInfo(typeof(VehicleCost), new FormatterConverter());

            GetObjectData(info, context);

            VehicleCost copy = new VehicleCost(info, context);

            if (DieselHourCosts != null)
                copy.DieselHourCosts = (double[])DieselHourCosts.Clone();
            if (ElectricalHourCosts != null)
                copy.ElectricalHourCosts = (double[])ElectricalHourCosts.Clone();

            return copy;
        }
        #endregion

        public void SetHourCost(CostGroupEnum group, CostTypeEnum type, double Cost)
        {
            // Negative costs throw; the upper test only catches positive infinity.
            if (Cost < 0 || Cost > double.MaxValue)
                throw new Exception(string.Format("Vehicle spare part cost must be between 0 and {0}!", double.MaxValue));
            
            switch(group)
            {
                case CostGroupEnum.DieselHours:
                    // Maintenance goes to its own field; any other type is used directly as the
                    // diesel index, so a type from 9 to 11 here runs past the eight-slot array and
                    // throws.
                    if (type == CostTypeEnum.Maintenance)
                        maintenanceCost = Cost;
                    else
                        DieselHourCosts[(int)type] = Cost;
                    break;
                case CostGroupEnum.ElectricalHours:
                    // Subtracts 9: Electric2 (9) maps to 0, Water (10) to 1, OtherElectric (11) to
                    // 2; types below 9, such as Electric, give a negative index and throw.
                    int index = ((int)type) - VehicleCost.DieselHourCostCount - 1;

                    if (index < 0)
                        throw new Exception("Index mindre än 0!");

                    ElectricalHourCosts[index] = Cost;
                    break;
                default:
                    throw new Exception("Not supported cost group!");
            }
        }

        /// <summary>
        /// Uses the same slot mapping as SetHourCost, reading instead of writing, and throws for
        /// the same types.
        /// </summary>
        public double GetHourCost(CostGroupEnum group, CostTypeEnum type)
        {
            switch (group)
            {
                case CostGroupEnum.DieselHours:
                    if (type == CostTypeEnum.Maintenance)
                        return maintenanceCost;                        
                    else                    
                        return DieselHourCosts[(int)type];                    
                case CostGroupEnum.ElectricalHours:
                    int index = ((int)type) - VehicleCost.DieselHourCostCount - 1;

                    if (index < 0)
                        throw new Exception("Index mindre än 0!");

                    return ElectricalHourCosts[index];                    
                default:
                    throw new Exception("Not supported cost group!");
            }
        }

        #region Public properties
        public string Name
        {
            get { return m_Name; }
            set
            {
                // Names rejected by CheckString throw before any change; an accepted name is
                // stored and then announced through the static event.
                if (!SimCore.CHelper.Instance.CheckString(value))
                    throw new Exception("Vehicle cost name is invalid!");
                
                m_Name = value;
                
                if (VehicleCost.VehicleCostNameChangedEvent != null)
                    VehicleCost.VehicleCostNameChangedEvent(this);
            }
        }
        public int ID
        {
            get { return m_ID; }
        }
        public long InvestmentCost
        {
            get { return m_InvestmentCost; }
            set
            {
                // Only negative values are rejected. The annual write-off is recomputed with
                // integer division, e.g. 1000 over a period of 3 gives 333, and a period of 0
                // gives 0.
                if (value < 0 || value > long.MaxValue)
                    throw new Exception(string.Format("Vehicle investment cost must be between 0 and {0}!", long.MaxValue));

                m_InvestmentCost = value;
                if (m_WriteoffPeriod == 0)
                    m_AnnualWriteoff = 0;
                else
                    m_AnnualWriteoff = m_InvestmentCost / m_WriteoffPeriod;
            }
        }
        public long AnnualWriteoff
        {
            get { return m_AnnualWriteoff; }
        }
        public int WriteoffPeriod
        {
            get { return m_WriteoffPeriod; }
            set
            {
                // Only negatives are rejected; 0 is stored and sets the annual write-off to 0
                // instead of dividing, otherwise it is recomputed from the current investment.
                if (value < 0 || value > int.MaxValue)
                    throw new Exception(string.Format("Vehicle write-off period must be between 1 and {0}!", int.MaxValue));

                m_WriteoffPeriod = value;
                if (value == 0)
                    m_AnnualWriteoff = 0;
                else
                    m_AnnualWriteoff = m_InvestmentCost / m_WriteoffPeriod;
            }
        }

        /// <summary>
        /// Diesel plus electrical plus maintenance; e.g. diesel slots summing to 10, electrical to
        /// 5 and maintenance 2 give 17, where SumHourCostsNoMaintenance gives 15.
        /// </summary>
        public double SumAllHourCosts
        {
            get
            {
                double sum = 0;
                
                for (int i = 0; i < DieselHourCosts.Length; i++)
                    sum += DieselHourCosts[i];
                
                for (int i = 0; i < ElectricalHourCosts.Length; i++)
                    sum += ElectricalHourCosts[i];

                sum += MaintenanceCost;

                return sum;
            }
        }

        public double SumDieselHourCosts
        {
            get
            {
                double sum = 0;

                for (int i = 0; i < DieselHourCosts.Length; i++)
                    sum += DieselHourCosts[i];

                return sum;
            }
        }

        public double SumElectricalHourCosts
        {
            get
            {
                double sum = 0;

                for (int i = 0; i < ElectricalHourCosts.Length; i++)
                    sum += ElectricalHourCosts[i];

                return sum;
            }
        }

        public double SumHourCostsNoMaintenance
        {
            get
            {
                double sum = 0;

                for (int i = 0; i < DieselHourCosts.Length; i++)
                    sum += DieselHourCosts[i];

                for (int i = 0; i < ElectricalHourCosts.Length; i++)
                    sum += ElectricalHourCosts[i];

                return sum;
            }
        }

        public double MaintenanceCost
        {
            get { return maintenanceCost; }
            // Negative values are ignored without an error, unlike SetHourCost, which throws.
            set
            {
                if (value >= 0)
                    maintenanceCost = value;
            }
        }
        #endregion
    }
}
