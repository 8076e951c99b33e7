/*
 * Graphic-side wrappers for materials, drill patterns, bolt time data, penetration rates and
 * control objects, each layered on a class from SyvoLia.Baseclasses. The material classes create
 * the matching SyvoLia simulation material in their constructors, set the cost unit, and expose
 * validated properties that read and write through a cast of SimulationMaterial. Each
 * GetObjectData override here calls the base one first and appends its own keys, which the
 * deserialization constructors read back; the material classes accept only stream version 1. Clone
 * methods make deep copies by a BinaryFormatter round trip through a MemoryStream and return null
 * on failure. The list classes add linear searches by ID or GUID and typed indexers.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;

namespace SimDataStorage
{
    /// <summary>
    /// Rod material wrapping a MaterialRodInfo created with the same id and type, priced per piece.
    /// </summary>
    [Serializable]
    public class GraphicRodMaterialInfo : GraphicMaterialInfo, ISerializable
    {
        public GraphicRodMaterialInfo(int id, Guid guid, MaterialType type)
            : base(id, guid, type)
        {
            // type is cast to the simulation library's MaterialType, so the conversion is by
            // underlying numeric value.
            SimulationMaterial = new SyvoLia.Baseclasses.MaterialRodInfo(id, (SyvoLia.Baseclasses.MaterialInfo.MaterialType)type);
            CostType = CostUnitType.PerPiece;
        }
                
        #region Serialization

        /// <summary>
        /// Reads the version key written by GetObjectData; if it is missing the exception is
        /// swallowed and version stays 0, which the switch then rejects, as it does any value but
        /// 1.
        /// </summary>
        protected GraphicRodMaterialInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            int version = 0;
            try
            {
                version = info.GetInt32("grmiVersion");
            }
            catch
            {
            }

            switch (version)
            {
                case 1:
                    break;
                default:
                    throw new Exception(String.Format("Version {0} is not supported in GraphicRodMaterialInfo class!", version));
            }
        }

        public override void GetObjectData(
            SerializationInfo info,
            StreamingContext context)
        {
            base.GetObjectData(info, context);
            // grmiVersion is the key the deserialization constructor checks.
            info.AddValue("grmiVersion", (int)1); // to be able to easily handle old versions...
        }

        /// <summary>
        /// Deep copy by serializing into a MemoryStream, rewinding to position 0 and deserializing;
        /// if any step throws it writes the message to the console and returns null, so callers
        /// must check for null.
        /// </summary>
        public GraphicRodMaterialInfo Clone()
        {
            GraphicRodMaterialInfo returnInfo = null;
            System.IO.MemoryStream memStream = null;
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter serializer = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            try
            {
                // Clone this object using memory streams and the serialization mechanisms
                memStream = new System.IO.MemoryStream();
                serializer.Serialize(memStream, this);
                // Without rewinding, Deserialize would start reading at the end of the stream.
                memStream.Position = 0;

                returnInfo = (GraphicRodMaterialInfo)serializer.Deserialize(memStream);
                memStream.Close();
            }
            catch (Exception ex)
            {
                if (memStream != null && memStream.CanRead)
                {
                    memStream.Close();
                }
                // The exception is written to the console and not rethrown.
                System.Console.WriteLine(ex.Message);
            }

            return returnInfo;
        }
        #endregion // Serialization

        /// <summary>
        /// Returns a new rod property control bound to this material, passing the dirty callback
        /// and tool tip through.
        /// </summary>
        public override PropertyBoxes.PropertyMaterialControl GetPropertyWindow(DirtyDelegate dirtyCallback,
            System.Windows.Forms.ToolTip toolTip)
        {

            return new PropertyBoxes.PropertyRodMaterial(this, dirtyCallback, toolTip);
        }

        #region Other rod values
        /// <summary>
        /// Stored on the simulation material, not in this object; negative values throw, while 0 is
        /// accepted.
        /// </summary>
        public int LifeLengthDRM
        {
            get { return ((SyvoLia.Baseclasses.MaterialRodInfo)SimulationMaterial).LifeLengthDRM; }
            set
            {
                if (value < 0)
                {
                    throw new Exception("The life length must be above 0 DRM!");
                }
                ((SyvoLia.Baseclasses.MaterialRodInfo)SimulationMaterial).LifeLengthDRM = value;
            }
        }
        #endregion
    }    
    
    /// <summary>
    /// Bolt material wrapping a MaterialBoltInfo, priced per piece.
    /// </summary>
    [Serializable]
    public class GraphicBoltMaterialInfo : GraphicMaterialInfo, ISerializable
    {
        /// <summary>
        /// Uses MaterialType.Bolt and the one-argument MaterialBoltInfo constructor.
        /// </summary>
        public GraphicBoltMaterialInfo(int id, Guid guid)
            : base(id, guid, MaterialType.Bolt)
        {
            SimulationMaterial =  new SyvoLia.Baseclasses.MaterialBoltInfo(id);
            CostType = CostUnitType.PerPiece;
        }

        /// <summary>
        /// Only CementBolt, BoltWithCement and Bolt are accepted; any other type throws after the
        /// base constructor has already run.
        /// </summary>
        public GraphicBoltMaterialInfo(int id, Guid guid, MaterialType type)
            : base(id, guid, type)
        {
            switch (type)
            {
                case MaterialType.CementBolt:
                case MaterialType.BoltWithCement:
                case MaterialType.Bolt:
                    SimulationMaterial = new SyvoLia.Baseclasses.MaterialBoltInfo(id, (SyvoLia.Baseclasses.MaterialInfo.MaterialType)type);
                    CostType = CostUnitType.PerPiece;
                    break;
                default:
                    throw new Exception("Invalid type for a new bolt!");
            }
        }
        
        #region Serialization

        /// <summary>
        /// Same version handling as the rod class under the key gdmiVersion; a missing key or any
        /// value but 1 throws.
        /// </summary>
        protected GraphicBoltMaterialInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            int version = 0;
            try
            {
                version = info.GetInt32("gdmiVersion");
            }
            catch
            {
            }

            switch (version)
            {
                case 1:
                    break;
                default:
                    throw new Exception(String.Format("Version {0} is not supported in GraphicBoltMaterialInfo class!", version));
            }
        }

        public override void GetObjectData(
            SerializationInfo info,
            StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("gdmiVersion", (int)1); // to be able to easily handle old versions...
        }

        /// <summary>
        /// Same serialization round trip as the rod Clone; null on failure.
        /// </summary>
        public GraphicBoltMaterialInfo Clone()
        {
            GraphicBoltMaterialInfo returnInfo = null;
            System.IO.MemoryStream memStream = null;
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter serializer = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            try
            {
                // Clone this object using memory streams and the serialization mechanisms
                memStream = new System.IO.MemoryStream();
                serializer.Serialize(memStream, this);
                memStream.Position = 0;

                returnInfo = (GraphicBoltMaterialInfo)serializer.Deserialize(memStream);
                memStream.Close();
            }
            catch (Exception ex)
            {
                if (memStream != null && memStream.CanRead)
                {
                    memStream.Close();
                }
                System.Console.WriteLine(ex.Message);
            }

            return returnInfo;
        }
        #endregion // Serialization

        public override PropertyBoxes.PropertyMaterialControl GetPropertyWindow(DirtyDelegate dirtyCallback,
            System.Windows.Forms.ToolTip toolTip)
        {

            return new PropertyBoxes.PropertyBoltMaterialControl(this, dirtyCallback, toolTip);
        }

        #region Other bolt values
        /// <summary>
        /// Passes straight through to the simulation bolt with no validation.
        /// </summary>
        public bool UsedWithCement
        {
            get { return ((SyvoLia.Baseclasses.MaterialBoltInfo)SimulationMaterial).UsedWithCement; }
            set { ((SyvoLia.Baseclasses.MaterialBoltInfo)SimulationMaterial).UsedWithCement = value; }
        }

        /// <summary>
        /// Negative diameters throw; 0 is accepted.
        /// </summary>
        public int Diameter
        {
            get { return ((SyvoLia.Baseclasses.MaterialBoltInfo)SimulationMaterial).Diameter; }
            set
            {
                if (value < 0)
                {
                    throw new Exception("The diameter must be above 0!");
                }

                ((SyvoLia.Baseclasses.MaterialBoltInfo)SimulationMaterial).Diameter = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// Cement material wrapping a MaterialCementInfo; unlike rods and bolts it is priced per kilo.
    /// </summary>
    [Serializable]
    public class GraphicCementMaterialInfo : GraphicMaterialInfo, ISerializable
    {
        public GraphicCementMaterialInfo(int id, Guid guid)
            : base(id, guid, MaterialType.Cement)
        {
            SimulationMaterial =  new SyvoLia.Baseclasses.MaterialCementInfo(id);
            CostType = CostUnitType.PerKilo;
        }
        
        #region Serialization
        /// <summary>
        /// Version check keyed on gcmiVersion; only 1 passes, and a missing key leaves 0 and
        /// throws.
        /// </summary>
        protected GraphicCementMaterialInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            int version = 0;
            try
            {
                version = info.GetInt32("gcmiVersion");
            }
            catch
            {
            }

            switch (version)
            {
                case 1:
                    break;
                default:
                    throw new Exception(String.Format("Version {0} is not supported in GraphicCementMaterialInfo class!", version));
            }
        }

        public override void GetObjectData(
            SerializationInfo info,
            StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("gcmiVersion", (int)1); // to be able to easily handle old versions...
        }

        /// <summary>
        /// Round-trip deep copy; returns null on failure.
        /// </summary>
        public GraphicCementMaterialInfo Clone()
        {
            GraphicCementMaterialInfo returnInfo = null;
            System.IO.MemoryStream memStream = null;
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter serializer = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            try
            {
                // Clone this object using memory streams and the serialization mechanisms
                memStream = new System.IO.MemoryStream();
                serializer.Serialize(memStream, this);
                memStream.Position = 0;

                returnInfo = (GraphicCementMaterialInfo)serializer.Deserialize(memStream);
                memStream.Close();
            }
            catch (Exception ex)
            {
                if (memStream != null && memStream.CanRead)
                {
                    memStream.Close();
                }
                System.Console.WriteLine(ex.Message);
            }

            return returnInfo;
        }
        #endregion // Serialization

        public override PropertyBoxes.PropertyMaterialControl GetPropertyWindow(DirtyDelegate dirtyCallback,
            System.Windows.Forms.ToolTip toolTip)
        {

            return new PropertyBoxes.PropertyCementMaterialControl(this, dirtyCallback, toolTip);
        }

        #region Other cement values
        /// <summary>
        /// Water-cement factor kept on the simulation material; negatives throw, 0 passes.
        /// </summary>
        public double WaterCement
        {
            get { return ((SyvoLia.Baseclasses.MaterialCementInfo)SimulationMaterial).WaterCement; }
            set
            {
                if (value < 0)
                {
                    throw new Exception("The water-cement factor must be above 0!");
                }

                ((SyvoLia.Baseclasses.MaterialCementInfo)SimulationMaterial).WaterCement = value;
            }
        }

        #endregion
    }

    #region Graphic drill pattern
    /// <summary>
    /// Untyped ArrayList of drill patterns; the typed members below cast each item, so a
    /// non-GraphicDrillPattern element makes them throw InvalidCastException.
    /// </summary>
    [Serializable]
    public class GraphicDrillPatternList : ArrayList
    {
        #region Cloning
        /// <summary>
        /// Deep copy of the whole list and its patterns via serialization; null on failure.
        /// </summary>
        public GraphicDrillPatternList Clone()
        {
            GraphicDrillPatternList returnList = null;
            System.IO.MemoryStream memStream = null;
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter serializer = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            try
            {
                // Clone this object using memory streams and the serialization mechanisms
                memStream = new System.IO.MemoryStream();
                serializer.Serialize(memStream, this);
                memStream.Position = 0;

                returnList = (GraphicDrillPatternList)serializer.Deserialize(memStream);
                memStream.Close();
            }
            catch (Exception ex)
            {
                if (memStream != null && memStream.CanRead)
                {
                    memStream.Close();
                }
                System.Console.WriteLine(ex.Message);
            }

            return returnList;
        }
        #endregion

        #region Other methods

        /// <summary>
        /// Linear search returning the first pattern whose ID equals id, or null; e.g. IDs [4, 9,
        /// 4] and id 4 give the element at index 0.
        /// </summary>
        public GraphicDrillPattern FindDrillPattern(int id)
        {
            int i = 0;

            while ((i < this.Count) && (((GraphicDrillPattern)this[i]).ID != id))
                i++;

            if (i < this.Count)
                return (GraphicDrillPattern)this[i];
            else
                return null;
        }

        #endregion

        #region ArrayList methods
        /// <summary>
        /// Hides the ArrayList indexer with a typed one; it applies only when the variable's static
        /// type is GraphicDrillPatternList, while code holding an ArrayList reference uses the
        /// untyped base indexer.
        /// </summary>
        public new GraphicDrillPattern this[int index]
        {
            get { return (GraphicDrillPattern)base[index]; }
            set { base[index] = value; }
        }
        #endregion
    }
    #endregion
   
    #region BoltTimeData
    /// <summary>
    /// Bolt time data list with a lookup by material GUID.
    /// </summary>
    [Serializable]
    public class GraphicBoltTimeDataList : SyvoLia.Baseclasses.BoltTimeDataList
    {
        /// <summary>
        /// Returns the first entry whose MaterialGUID matches, or null when none does.
        /// </summary>
        public GraphicBoltTimeData FindBolt(Guid guid)
        {
            int i = 0;

            while ((i < this.Count) && (this[i].MaterialGUID != guid))
                i++;

            if (i < this.Count)
                return this[i];
            else
                return null;
        }

        /// <summary>
        /// Get-only typed view over the base indexer; the cast throws if an entry is a plain
        /// BoltTimeData.
        /// </summary>
        public new GraphicBoltTimeData this[int index]
        {
            get { return (GraphicBoltTimeData)base[index]; }
        }
    }

    /// <summary>
    /// Bolt time data that also keeps the GUID of the material it was made from, alongside the
    /// base's material ID.
    /// </summary>
    [Serializable]
    public class GraphicBoltTimeData : SyvoLia.Baseclasses.BoltTimeData, ISerializable
    {
        #region Public attributes
        private Guid guid;
        #endregion

        #region Constructor
        public GraphicBoltTimeData(GraphicMaterialInfo material)
            : base(material.ID)
        {
            guid = material.GUID;
        }
        #endregion // Constructor

        #region Serialization
        /// <summary>
        /// The guid key is read without a fallback, so a stream lacking it makes GetValue throw a
        /// SerializationException.
        /// </summary>
        protected GraphicBoltTimeData(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            guid = (Guid)info.GetValue("guid", typeof(Guid));
        }

        // A new version of the SerializationInfo object is to be returned every time
        public override void GetObjectData(
            SerializationInfo info,
            StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("guid", guid);
        }
        #endregion // Serialization

        public Guid MaterialGUID
        {
            get { return guid; }
        }
    }
    #endregion
    
    #region PenetrationRateInfo
    /// <summary>
    /// Penetration rate list with a GUID lookup and a drill-rate check.
    /// </summary>
    [Serializable]
    public class GraphicPenetrationRateInfoList : SyvoLia.Baseclasses.PenetrationRateInfoList
    {
        #region Searching
        /// <summary>
        /// Same first-match linear search as FindBolt, keyed on GUID; null when nothing matches.
        /// </summary>
        public GraphicPenetrationRateInfo FindRate(Guid guid)
        {
            int i = 0;

            while ((i < this.Count) && (this[i].GUID != guid))
                i++;

            if (i < this.Count)
                return this[i];
            else
                return null;
        }
        #endregion
        
        #region Overloaded methods
        /// <summary>
        /// Get-only typed indexer; the cast throws for a plain PenetrationRateInfo entry.
        /// </summary>
        public new GraphicPenetrationRateInfo this[int index]
        {
            get { return (GraphicPenetrationRateInfo)base[index]; }
        }

        #region Verification

        /// <summary>
        /// Checks DrillRate &gt; 0 for each entry, restricted to those whose DrillBitID appears in
        /// onlyCheckThese unless it is null; each failure appends one line to error, and the result
        /// is true only when error stays empty. Example: rate 0 for bit 1 and 1.5 for bit 2 with
        /// onlyCheckThese {2} gives true; with null it gives false and one message line. An empty
        /// array checks nothing and returns true.
        /// </summary>
        public bool Verify(int[] onlyCheckThese, out string error)
        {
            error = "";
            for (int i = 0; i < this.Count; i++)
            {
                if (onlyCheckThese == null || Array.IndexOf(onlyCheckThese, this[i].DrillBitID) >= 0)
                {
                    // Check drill rate
                    if (this[i].DrillRate <= 0)
                    {
                        error += "Drill rate must be above 0!\n";
                    }
                }
            }

            if (error == "")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
        #endregion // Overloaded methods
    }

    /// <summary>
    /// Penetration rate that keeps the source material's GUID next to the base's material ID and
    /// rate.
    /// </summary>
    [Serializable]
    public class GraphicPenetrationRateInfo : SyvoLia.Baseclasses.PenetrationRateInfo
    {
        #region Public attributes
        private Guid guid;
        #endregion

        #region Constructor
        public GraphicPenetrationRateInfo(GraphicMaterialInfo material, double rate)
            : base(material.ID, rate)
        {
            guid = material.GUID;
        }
        #endregion // Constructor

        #region Properties
        public Guid GUID
        {
            get { return guid; }
        }
        #endregion // Properties
    }
    #endregion // PenetrationRateInfo

    /// <summary>
    /// Drill pattern with a database ID, a name and a GUID that each constructor here makes
    /// non-empty.
    /// </summary>
    [Serializable]
    public class GraphicDrillPattern : SyvoLia.Baseclasses.DrillPattern, ISerializable
    {
        #region Public attributes
        /// <summary>
        /// Written and read under the key gdpDBID.
        /// </summary>
        public int DBID;
        private string name = "New drill pattern";
        private Guid guid = Guid.Empty;
        #endregion  // Public attributes

        #region Constructor
        /// <summary>
        /// An empty guid argument is replaced with a new random one.
        /// </summary>
        public GraphicDrillPattern(int id, Guid guid)
            : base(id)
        {
            if (guid == Guid.Empty)
            {
                this.guid = Guid.NewGuid();
            }
            else
            {
                this.guid = guid;
            }
        }
        #endregion  // Constructor

        #region Serialization
        /// <summary>
        /// Appends version, DBID, name and GUID after the base data under gdp-prefixed keys.
        /// </summary>
        public override void GetObjectData(
            SerializationInfo info,
            StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("gdpVersion", (int)1);
            info.AddValue("gdpDBID", DBID);
            info.AddValue("gdpName", name);
            info.AddValue("gdpGUID", guid);
        }

        // Deserialization constructor
        protected GraphicDrillPattern(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // DBID and name are required: GetInt32 or GetString throws if the stream lacks them.
            DBID = info.GetInt32("gdpDBID");
            name = info.GetString("gdpName");
            // The GUID is optional: a missing key or a stored empty GUID both lead to a fresh
            // GUID, so the pattern gets a new identity on such a load.
            try
            {
                guid = (Guid)info.GetValue("gdpGUID", typeof(Guid));
                if (guid == Guid.Empty)
                {
                    guid = Guid.NewGuid();
                }
            }
            catch
            {
                guid = Guid.NewGuid();
            }
        }
        #endregion  // Serialization

        #region Properties
        /// <summary>
        /// The setter throws and leaves the name unchanged when
        /// SimCore.CHelper.Instance.CheckString turns the value down.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                if (!SimCore.CHelper.Instance.CheckString(value))
                {
                    throw new Exception("The drill pattern name is invalid!");
                }
                name = value;
            }
        }

        public Guid GUID
        {
            get { return guid; }
        }
        #endregion
    }
    
    /// <summary>
    /// Load-amount control object with a database ID; its activity time type lives in the base's
    /// AllowedAmount distribution, not in a field here.
    /// </summary>
    [Serializable]
    public class GraphicLoadAmountControlObject : SyvoLia.Baseclasses.LoadAmountControlObject, ISerializable
    {
        #region Public attributes
        public int DBID;
        #endregion

        #region Serialization
        /// <summary>
        /// Adds glacVersion and glacDBID after the base data; the deserialization constructor reads
        /// back only the DBID.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("glacVersion", (int)1);
            info.AddValue("glacDBID", DBID);
        }
        /// <summary>
        /// Deserialization constructor
        /// </summary>
        protected GraphicLoadAmountControlObject(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Throws if glacDBID is missing from the stream.
            DBID = info.GetInt32("glacDBID");
        }
        #endregion  // Serialization

        #region Constructor
        /// <summary>
        /// Sets the distribution type from the shared settings before the GUID, converting the
        /// settings value to DistributionEnum by cast.
        /// </summary>
        public GraphicLoadAmountControlObject(Guid guid, int id)
            : base(id)
        {
            // Get distribution type from settings
            ActivityTimeType = (SyvoLia.Baseclasses.DistributionInfo.DistributionEnum)DataStorage.Instance.Settings.WorkTimeDistributionType;

            // An empty GUID is replaced with a new one; otherwise the guid argument is stored.
            if (guid == Guid.Empty)
            {
                this.guid = Guid.NewGuid();
            }
            else
            {
                this.guid = guid;
            }
        }
        #endregion // Constructor

        #region Properties
        /// <summary>
        /// The getter reads AllowedAmount.DistributionType; the setter builds a new
        /// GraphicDistributionInfo of the given type and passes it to
        /// AllowedAmount.SetDistributionType with true.
        /// </summary>
        public SyvoLia.Baseclasses.DistributionInfo.DistributionEnum ActivityTimeType
        {
            get { return AllowedAmount.DistributionType; }
            set
            {
                GraphicDistributionInfo dInfo = new GraphicDistributionInfo(value);
                AllowedAmount.SetDistributionType(dInfo, true);
            }
        }
        #endregion  // Properties
    }

    /// <summary>
    /// Work-queue control object with a database ID; its serialization matches the load-amount
    /// class under gwqc-prefixed keys.
    /// </summary>
    [Serializable]
    public class GraphicWorkQueueControlObject : SyvoLia.Baseclasses.WorkQueueControlObject, ISerializable
    {
        #region Public attributes
        public int DBID;
        #endregion

        #region Serialization
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("gwqcVersion", (int)1);
            info.AddValue("gwqcDBID", DBID);
        }
        /// <summary>
        /// Deserialization constructor
        /// </summary>
        protected GraphicWorkQueueControlObject(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Throws if gwqcDBID is missing from the stream.
            DBID = info.GetInt32("gwqcDBID");
        }
        #endregion  // Serialization

        #region Constructor
        /// <summary>
        /// id and capacity go to the base constructor; the GUID rule matches the load-amount
        /// constructor.
        /// </summary>
        public GraphicWorkQueueControlObject(Guid guid, int id, int capacity)
            : base(id, capacity)
        {
            // As above, a non-empty guid argument is stored.
            if (guid == Guid.Empty)
            {
                this.guid = Guid.NewGuid();
            }
            else
            {
                this.guid = guid;
            }
        }
        #endregion // Constructor
    }
}
