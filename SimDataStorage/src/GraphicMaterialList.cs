using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using System.IO;

using Framework.Serialization;
using SimCore;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
	/// <summary>
	/// This array contains a list of GraphicMaterialInfo instances which all defines a material element.
	/// </summary>
	[Serializable]
	public class GraphicMaterialList : ArrayList, IOwnedDataSerializableAndRecreatable
    {
		public GraphicMaterialList() : base() {}

        #region Methods
		/// <summary>
		/// This method creates an exact clone of the GraphicMaterialList and returns it.
		/// </summary>
		/// <returns>A clone of the list.</returns>
		public GraphicMaterialList Clone() {
			// Deep copy by a binary round trip. Each element goes through its own GetObjectData,
			// so the copies keep their GUIDs and IDs. Returns null on failure, and the message is
			// only written to the console.
			GraphicMaterialList newList = null;
			MemoryStream serialStream = null;
			BinaryFormatter binFormatter = new BinaryFormatter();

			try {
				serialStream = new MemoryStream();
				binFormatter.Serialize(serialStream, this);
				serialStream.Position = 0;
				newList = (GraphicMaterialList)binFormatter.Deserialize(serialStream);
				serialStream.Close();
			}
			catch(Exception e) {
                if (serialStream != null && serialStream.CanRead)
                    serialStream.Close();

				Console.WriteLine(e.Message);
			}

			return newList;
		}

        /// <summary>
        /// This method removes a material from the list.
        /// </summary>
        /// <param name="obj">The material to remove.</param>
        public override void Remove(object obj)
        {
            // GraphicMaterialInfo does not override Equals, so only the same instance is removed.
            base.Remove(obj);
        }

        /// <summary>
        /// This method removes the material at a given index from the list.
        /// </summary>
        /// <param name="index">The index of the material to remove.</param>
        public override void RemoveAt(int index)
        {
            base.RemoveAt(index);
        }

        #region Find methods
        /// <summary>
        /// This method finds a material given an ID.
        /// </summary>
        /// <param name="id">The ID of the material to find.</param>
        /// <returns>The material. Returns null if no material was found.</returns>
        public GraphicMaterialInfo FindMaterial(int id)
        {
            int pos = 0;
            // Linear scan. The ID comes from the simulation material, and the first match is
            // returned.
            while ((pos < this.Count) && (this[pos].ID != id))
                pos++;

            if (pos < this.Count)
                return this[pos];

            return null;
        } 

        /// <summary>
        /// This method finds a material given a GUID.
        /// </summary>
        /// <param name="guid">The GUID of the material to find.</param>
        /// <returns>The material. Returns null if no material was found.</returns>
        public GraphicMaterialInfo FindMaterial(Guid guid)
        {
            int pos = 0;
            // Same first-match rule, by GUID.
            while ((pos < this.Count) && (this[pos].GUID != guid))
                pos++;

            if (pos < this.Count)
                return this[pos];

            return null;
        } 

        /// <summary>
        /// This method finds a material based on the material type.
        /// </summary>
        /// <param name="type">The type of the material to find.</param>
        /// <returns>The materials. Returns null if no material was found.</returns>
        public GraphicMaterialInfo[] FindMaterial(GraphicMaterialInfo.MaterialType type)
        {
            ArrayList matList = new ArrayList();
            int pos = 0;

            
            while (pos < this.Count)
            {
                // Compared as integers because Type is MaterialInfo.MaterialType while the
                // argument is GraphicMaterialInfo.MaterialType. The two enums must keep the same
                // member order for this to match.
                if ((int)this[pos].Type == (int)type)
                    matList.Add(this[pos]);

                pos++;
            }

            // Returns null, not an empty array, when no material has the type.
            if (matList.Count > 0)
            {
                GraphicMaterialInfo[] retval = null;
                retval = new GraphicMaterialInfo[matList.Count];

                pos = 0;
                while (pos < matList.Count)
                {
                    retval[pos] = (GraphicMaterialInfo)matList[pos];
                    pos++;
                }

                return retval;
            }

            return null;            
        }
        #endregion

        /// <summary>
        /// This method calculates the total costs of the material items in the array.
        /// </summary>
        /// <param name="currency">The currency to calculate the total cost for.</param>
        /// <returns>The total cost.</returns>
        public double GetTotalCost(string currency)
        {
            double totalCost = 0;
            double itemCost = 0;
            CostInformationList cList = null;
            object obj = null;
            int i;

            // Example: items costing 10.5 and 4.5 give 15.0. Items without the entry add nothing.
            for (i = 0; i < this.Count; i++)
            {
                cList = ((GraphicMaterialInfo)this[i]).Cost;
                // Only the entry FindCost returns for a null currency key is summed. The unbox
                // needs a boxed double; a boxed int here throws InvalidCastException.
                obj = cList.FindCost(null, true);
                if (obj != null)
                {
                    itemCost = (double)obj;
                    totalCost += itemCost;
                }
            }

            return totalCost;
        }

        /// <summary>
        /// This method converts the costs into another currency.
        /// </summary>
        /// <param name="factor">The factory for converting to the new currency.</param>
        /// <param name="oldCurrency">The name of the currency to convert from.</param>
        /// <param name="newCurrency">The name of the currency to convert to.</param>
        public void ConvertCosts(double factor, string oldCurrency, string newCurrency)
        {
            // Each item scales its own null-currency cost. See GraphicMaterialInfo.ConvertCosts.
            for (int i = 0; i < this.Count; i++)
            {
                ((GraphicMaterialInfo)this[i]).ConvertCosts(factor, oldCurrency, newCurrency);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// This is to enable access to the elements in the list with the
        /// correct type.
        /// </summary>
        public new GraphicMaterialInfo this[int index]
        {
            get { return (GraphicMaterialInfo)base[index]; }
            // The setter accepts any GraphicMaterialInfo, derived types included, without further
            // checks.
            set { base[index] = value; }
        }

        /// <summary>
        /// This method calculates the total cost of the material list.
        /// </summary>
        public double TotalCost
        {
            // Same sum as GetTotalCost, over the null-currency entries.
            get
            {
                double totalCost = 0;
                double itemCost = 0;
                CostInformationList cList = null;
                object obj = null;

                for (int i = 0; i < this.Count; i++)
                {
                    cList = ((GraphicMaterialInfo)this[i]).Cost;
                    obj = cList.FindCost(null, true);
                    if (obj != null)
                    {
                        itemCost = (double)obj;
                        totalCost += itemCost;
                    }
                }

                return totalCost;
            }
        }
        #endregion

        #region IOwnedDataSerializableAndRecreatable Members

        public void SerializeOwnedData(SerializationWriter writer, object context)
        {
            Serialize(writer, context);
        }

        public void DeserializeOwnedData(SerializationReader reader, object context)
        {
            Deserialize(reader, context);
        }

        #endregion

        #region Private helper methods
        private void Serialize(SerializationWriter writer, object context)
        {
            // Writes the version, then the count, then each element. Deserialize reads them back
            // in this order.
            writer.WriteOptimized((short)2);         // Version
            writer.WriteOptimized(this.Count);       // Elements
            for (int i = 0; i < this.Count; i++)
            {
                writer.Write(this[i] is GraphicDrillMaterialInfo);
                this[i].SerializeOwnedData(writer, context);
            }
        }

        private void Deserialize(SerializationReader reader, object context)
        {
            // Version 2 writes before each element whether it is a drill material.
            short version = reader.ReadOptimizedInt16();                                // Version
            int cnt = reader.ReadOptimizedInt32();                                      // Elements

            GraphicMaterialInfo gmi = null;
            // Items are appended to whatever the list already holds. Each item is rebuilt as a
            // GraphicDrillMaterialInfo when so marked, else as a plain GraphicMaterialInfo; a
            // version 1 stream has no marks, so its drill items come back plain.
            for (int i = 0; i < cnt; i++)
            {
                gmi = (version >= 2 && reader.ReadBoolean()) ? new GraphicDrillMaterialInfo() : new GraphicMaterialInfo();
                gmi.DeserializeOwnedData(reader, context);
                this.Add(gmi);
            }
        }
        #endregion
    }

    /// <summary>
    /// 
    /// This class contains the basic information attached to a material item found
    /// in a design or a subdesign. This information covers the information found
    /// when creating a design - such as the name and the cost - but also the
    /// connection to the material item in simulation.
    /// </summary>
    [Serializable]
    public class GraphicMaterialInfo : ISerializable, IOwnedDataSerializableAndRecreatable
    {
        #region Types etc.
        /// <summary>
        /// This enumeration defines what the cost unit should be. A material
        /// with per meter or similar costs, will not be interesting to use.
        /// </summary>
        public enum CostUnitType { PerPiece, PerLitre, PerKilo }

        /// <summary>
        /// This enumeration defines the kind of materials that can be used
        /// in a work operation.
        /// </summary>
        public enum MaterialType 
        { Bit, Rod, Bolt, Cement, SectionMaterial, CementBolt, Tube, 
            /// <summary>
            /// Member order matters. FindMaterial compares these by integer value against
            /// MaterialInfo.MaterialType.
            /// </summary>
            BoltWithCement }

        /// <summary>
        /// Default constructor creating an empty material, used when deserializing.
        /// </summary>
        public GraphicMaterialInfo()
        {

        }

        /// <summary>
        /// The simulation engine material which is the foundation for the graphical implementation.
        /// Some parameters is overlapping meaning that some actually isn't used, see the
        /// graphical implemementations for what's used.
        /// </summary>
        protected SyvoLia.Baseclasses.MaterialInfo SimulationMaterial;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor creates a new graphic material instance the basic properties.
        /// </summary>
        public GraphicMaterialInfo(int id, Guid guid, MaterialType type)
        {
            // Starts with one cost entry under a null currency key, which the total and conversion
            // methods read.
            m_Name = "New material item";
            cost = new CostInformationList();

            // Create simulation instance
            SimulationMaterial = new MaterialInfo(id, (MaterialInfo.MaterialType)type);

            // Declared as double so the entry is a boxed double, as the unbox in GetTotalCost
            // requires.
            double val = 0;
            cost.Add(new CostInformation(null, val));

            if (guid == Guid.Empty)
                this.guid = Guid.NewGuid();
            else
                this.guid = guid;
        }
        #endregion

        #region Serializing methods

        /// <summary>
        /// Constructor creates a new graphics material inst from a serialization info.
        /// </summary>
        protected GraphicMaterialInfo(SerializationInfo info, StreamingContext context)
        {
            // GetInt32 throws on a missing key, so streams without "gmiVersion" are read as
            // version 0.
            int version = 0;
            try
            {
                version = info.GetInt32("gmiVersion");
            }
            catch { }

            switch (version)
            {
                case 0:
                    // Version 0 streams hold only the name. Everything else is defaulted: a zero
                    // cost, a new GUID, PerPiece, and a placeholder simulation material with ID
                    // -1.
                    m_Name = info.GetString("miName");
                    cost.Add(new CostInformation(null, (object)(int)0));
                    guid = Guid.NewGuid();
                    CostType = CostUnitType.PerPiece;

                    // The simulation engine material which is the foundation for the graphical implementation. Some parameters is overlapping meaning that some actually isn't used, see the graphical implemementations for what's used.
                    SimulationMaterial = new MaterialInfo(-1, MaterialInfo.MaterialType.Other);
                    break;

                case 1:
                    try
                    {
                        // In version 1, a missing simulation material, cost list or GUID falls
                        // back to a default. "gmiName" and "gmiCostType" are required and throw if
                        // absent.
                        SimulationMaterial = (MaterialInfo)info.GetValue("gmiSimMaterial", typeof(MaterialInfo));
                    }
                    catch
                    {
                        SimulationMaterial = new MaterialInfo(-1, MaterialInfo.MaterialType.Other);
                    }

                    m_Name = info.GetString("gmiName");
                    try
                    {
                        cost = (CostInformationList)info.GetValue("gmiCost", typeof(CostInformationList));
                    }
                    catch
                    {
                        // The field initializer has already created an empty list, so this Add has
                        // a target.
                        cost.Add(new CostInformation(null, (int)0));
                    }
                    try
                    {
                        guid = (Guid)info.GetValue("gmiGuid", typeof(Guid));
                    }
                    catch
                    {
                        guid = Guid.NewGuid();
                    }
                    CostType = (CostUnitType)info.GetValue("gmiCostType", typeof(CostUnitType));
                    break;

                case 2:
                    // Version 2 keeps all fields in one byte blob written by Serialize, so the
                    // field order is set there.
                    byte[] data = (byte[])info.GetValue("gmidata", typeof(byte[]));
                    SerializationReader sr = new SerializationReader(data);

                    Deserialize(sr, null);

                    sr.Close();
                    break;

                default:
                    throw new Exception(String.Format("Version {0} is not supported in GraphicMaterialInfo class!", version));
            }
        }

        /// <summary>
        /// This method is used by the serialization system to passivate this class.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Always writes version 2. Derived classes call this first and then add their own
            // keys.
            info.AddValue ("gmiVersion", 2);

            SerializationWriter sw = new SerializationWriter();
            Serialize(sw, null);

            info.AddValue ("gmidata", sw.ToArray());
            sw.Close();
        }
		#endregion

	#region Verify methods
		public virtual bool Verify(ref string Error) {
			Error = "";
			if (Error != "")
				return false;
			return true;
		}
		#endregion

		/// <summary>
		/// Not virtual. GraphicDrillMaterialInfo hides it, so the static type decides which method
		/// runs. The round trip keeps the runtime type either way.
		/// </summary>
		public GraphicMaterialInfo Clone()
        {
			GraphicMaterialInfo newInfo = null;
			MemoryStream serialStream = null;
			BinaryFormatter binFormatter = new BinaryFormatter();

			try {
				serialStream = new MemoryStream();
				binFormatter.Serialize(serialStream, this);
				serialStream.Position = 0;
				newInfo = (GraphicMaterialInfo)binFormatter.Deserialize(serialStream);
				serialStream.Close();
			}
			catch(Exception e) {
                if (serialStream != null && serialStream.CanRead)
                    serialStream.Close();

				Console.WriteLine(e.Message);
			}

			return newInfo;
		}

        /// <summary>
        /// This method should be overwritten if you have a special kind
        /// of material.
        /// </summary>
        /// <returns>The simulation material is returned in this
        /// base function.</returns>
        public virtual MaterialInfo CreateSimulationMaterial()
        {
            // Returns the held instance itself, not a copy, so changes made by the caller reach
            // this material.
            return SimulationMaterial;
        }

        /// <summary>
        /// Overridden by derived types to return their own property control.
        /// </summary>
        public virtual SimDataStorage.PropertyBoxes.PropertyMaterialControl
            GetPropertyWindow(DirtyDelegate dirtyCallback,
                System.Windows.Forms.ToolTip toolTip)
        {
            SimDataStorage.PropertyBoxes.PropertyMaterialControl control = new
            SimDataStorage.PropertyBoxes.PropertyMaterialControl(this, dirtyCallback, toolTip);
            return control;
        }

        #region Cost ..
        /// <summary>
        /// This method converts the costs into another currency.
        /// </summary>
        /// <param name="factor">The factory for converting to the new currency.</param>
        /// <param name="oldCurrency">The name of the currency to convert from.</param>
        /// <param name="newCurrency">The name of the currency to convert to.</param>
        public void ConvertCosts(double factor, string oldCurrency, string newCurrency)
        {
            // Example: a null-currency cost of 100 with factor 0.1 writes 10 under newCurrency and
            // under the null key. The null entry is overwritten, so converting twice scales twice:
            // 100, 10, 1.
            object obj = cost.FindCost(null, true);
            object currency = cost.FindCost(newCurrency, true);

            if (currency == null)
            {
                // Gives SetCost below an entry for the new currency. If there is no null-currency
                // cost, it stays at 0.
                CostInformation newCost = new CostInformation(newCurrency, (object)0);
                Cost.Add(newCost);
            }

            if (obj != null)
            {
                double value = Convert.ToDouble(obj) * factor;
                cost.SetCost(newCurrency, value);
                cost.SetCost(null, value);
            }
        }
        #endregion

        #region Properties
        private string m_Name = "New material item";
        public string Name
        {
            get { return m_Name; }
            set
            {
                if (!CHelper.Instance.CheckString(value))
                    throw new Exception("Material item name is invalid!");

                m_Name = value;
            }
        }

        public MaterialInfo.MaterialType Type
        {
            // Read from the simulation material, so this and ID throw NullReferenceException while
            // it is null, as after the parameterless constructor.
            get { return SimulationMaterial.Type; }
        }

        private CostInformationList cost = new CostInformationList();
        public CostInformationList Cost
        {
            // Returns the live list. Changes made through it are stored and serialized with this
            // material.
            get { return cost; }
        }
        private CostUnitType costType;
        public CostUnitType CostType
        {
            get { return costType; }
            set { costType = value; }
        }

        public int ID
        {
            get { return SimulationMaterial.ID; }
        }

        private Guid guid;
        public Guid GUID
        {
            get { return guid; }
        }

        /// <summary>
        /// This property returns the cost unit as a string which can be used
        /// to present it to the user. Not useful for retrieving the cost unit
        /// type on the material instance. For parsing/retrieving information on
        /// the cost unit, use the CostUnitType.
        /// </summary>
        public string UnitString
        {
            get
            {
                // An integer that is not a defined CostUnitType, which the cast in Deserialize
                // allows, reaches the default and throws.
                switch (costType)
                {
                    case CostUnitType.PerPiece:
                        return "pcs";

                    case CostUnitType.PerKilo:
                        return "kg";

                    case CostUnitType.PerLitre:
                        return "l";

                    default:
                        throw new Exception(String.Format("Cost unit type {0} isn't supported!",
                            this.costType));
                }
            }
        }
        #endregion

        #region IOwnedDataSerializableAndRecreatable implementation ..
        #region IOwnedDataSerializable implementation ..
        /// <summary>
        /// Passivates the SyvoLia.Baseclasses.MaterialInfo class. The material elements and
        /// material element types are not passivated.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="context"></param>
        public void SerializeOwnedData(SerializationWriter writer, object context)
        {
            Serialize(writer, context);
        }

        /// <summary>
        /// Initializes the SyvoLia.Baseclasses.MaterialInfo instance.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="context"></param>
        public void DeserializeOwnedData(SerializationReader reader, object context)
        {
            Deserialize(reader, context);
        }
        #endregion
        #region Private methods for implementing IOwnedDataSerializable
        private void Serialize(SerializationWriter writer, object context)
        {
            // When deriving from this class, use a higher version number and check the version 
            // number in the deserialize method when deserializing the added variables
            writer.WriteOptimized((Int16)0); // Version
            writer.WriteObject(SimulationMaterial);
            writer.Write(m_Name);
            writer.WriteObject(cost);
            writer.Write(guid);
            writer.WriteOptimized((Int32)CostType);
        }

        private void Deserialize(SerializationReader reader, object context)
        {
            // When deriving from this class, use a higher version number and check the version 
            // number in this method when deserializing the added variables
            reader.ReadOptimizedInt16(); // Version
            SimulationMaterial = (MaterialInfo)reader.ReadObject();
            m_Name = reader.ReadString();
            cost = (CostInformationList)reader.ReadObject();
            guid = reader.ReadGuid();
            // Any stored integer is accepted here. UnitString throws for undefined values.
            CostType = (CostUnitType)reader.ReadOptimizedInt32();
        }
        #endregion
        #endregion        
    }

    /// <summary>
    /// This class describes a drill material item in a design/sub-design.
    /// </summary>
    [Serializable]
    public class GraphicDrillMaterialInfo : GraphicMaterialInfo, ISerializable 
    {
		#region Constuctors
		/// <summary>
		/// Default constructor creating an empty drill material, used when deserializing.
		/// </summary>
		internal GraphicDrillMaterialInfo()
		{
		}

		public GraphicDrillMaterialInfo(int id, Guid guid, MaterialType type) : base(id, guid, type)
        {
            // Replaces the MaterialInfo made by the base constructor, because the drill properties
            // cast SimulationMaterial to MaterialDrillInfo.
            SimulationMaterial = new MaterialDrillInfo (id, (MaterialInfo.MaterialType)type);
            CostType = CostUnitType.PerPiece;
        }
		#endregion

		#region Serializing methods
		/// <summary>
		/// The base constructor runs first and restores the common fields. Only version 1 is
		/// accepted; a stream without "gdmiVersion" leaves 0 and throws.
		/// </summary>
		protected GraphicDrillMaterialInfo(SerializationInfo info, StreamingContext context) : base(info, context) { 
			int version = 0;
			try {
				version = info.GetInt32("gdmiVersion");
			}
			catch {}

			switch (version) {
				case 1:
					break;

				default:
					throw new Exception(String.Format("Version {0} is not supported in GraphicDrillMaterialInfo class!", 
						version));
			}
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData (info, context);
			// Added after the base keys. Must stay in step with the version accepted above.
			info.AddValue("gdmiVersion", 1);
		}
		#endregion
		
		#region Cloning method
		/// <summary>
		/// Hides GraphicMaterialInfo.Clone. Returns null on failure, and the message is only
		/// written to the console.
		/// </summary>
		public GraphicDrillMaterialInfo Clone() {
			GraphicDrillMaterialInfo newInfo = null;
			MemoryStream serialStream = null;
			BinaryFormatter binFormatter = new BinaryFormatter();

			try {
				serialStream = new MemoryStream();
				binFormatter.Serialize(serialStream, this);
				serialStream.Position = 0;
				newInfo = (GraphicDrillMaterialInfo)binFormatter.Deserialize(serialStream);
				serialStream.Close();
			}
			catch(Exception e) {
                if (serialStream != null && serialStream.CanRead)
                    serialStream.Close();

				Console.WriteLine(e.Message);
			}
		
			return newInfo;
		}
		#endregion

        public override SimDataStorage.PropertyBoxes.PropertyMaterialControl
            GetPropertyWindow(DirtyDelegate dirtyCallback,
                System.Windows.Forms.ToolTip toolTip)
        {
            SimDataStorage.PropertyBoxes.PropertyMaterialControl control = new
            SimDataStorage.PropertyBoxes.PropertyDrillMaterial(this, dirtyCallback, toolTip);
            return control;
        }

        #region Properties
        /// <summary>
        /// Zero passes and only negative values throw. The cast throws InvalidCastException if the
        /// simulation material is not a MaterialDrillInfo.
        /// </summary>
        public int LifeLengthDRM
        {
            get
            {
                return ((MaterialDrillInfo)SimulationMaterial).LifeLengthDRM;
            }
            set
            {
                if (value < 0)
                    throw new Exception("The life length must be above 0 DRM!");

                ((MaterialDrillInfo)SimulationMaterial).LifeLengthDRM = value;
            }
        }

        /// <summary>
        /// Same rule: zero passes and negatives throw.
        /// </summary>
        public int Diameter
        {
            get
            {
                return ((MaterialDrillInfo)SimulationMaterial).Diameter;
            }
            set
            {
                if (value < 0)
                    throw new Exception("The diameter of a drill bit must be above 0!");

                ((MaterialDrillInfo)SimulationMaterial).Diameter = value;
            }
        }

        /// <summary>
        /// Same rule: zero passes and negatives throw.
        /// </summary>
        public int GrindingInterval
        {
            get
            {
                return ((MaterialDrillInfo)SimulationMaterial).GrindingInterval;
            }
            set
            {
                if (value < 0)
                    throw new Exception("The grinding interval must be above 0 drill meters!");

                ((MaterialDrillInfo)SimulationMaterial).GrindingInterval = value;
            }
        }
        #endregion

	}
}
