using System;
using System.Collections.Generic;
using SimCore;
using Framework.Serialization;
using SyvoLia;
using System.IO;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Represents a mineral with its value.
    /// </summary>
    [Serializable]
    public partial class MineralInfo
    {
        #region constructors and destructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">-1 for automatically generate unique identifier, otherwise positive number</param>
        public MineralInfo(int id)
        {
            if (id == -1)
            {
                // The identifier is drawn from the shared CUniqueID source, so it does not collide
                // with identifiers handed out to other objects.
                this.ID = CUniqueID.Instance.GetID();
            }
            else
            {
                this.ID = id;
                // An explicit identifier is registered with CUniqueID through SetMinID, so
                // identifiers generated later take this value into account. This matters when a
                // mineral is restored from storage with its old ID.
                CUniqueID.Instance.SetMinID(this.ID);
            }
        }
        #endregion

        #region Enums
        /// <summary>
        /// Measurement type for mineral contained within a rock mass.
        /// </summary>
        public enum MeasurementTypeEnum
        {
            /// <summary>
            /// Percentage
            /// </summary>
            Percent,
            /// <summary>
            /// Weight per ton of rock.
            /// </summary>
            WeightPerTon,
            InPct = Percent, InPpm = WeightPerTon, Weight = WeightPerTon, Volume = Percent
        }
        #endregion

        #region public attributes
        /// <summary>
        /// Descriptive name.
        /// </summary>
        public string Name;
        /// <summary>
        /// Measurement type for mineral contained within a rock mass.
        /// </summary>
        public MeasurementTypeEnum MeasurementType;
        /// <summary>
        /// Value per kilogram in set currency, this is just estimation based on mineral price today.
        /// </summary>
        public double ValuePerKiloInSetCurrency;
        /// <summary>
        /// Unique identifier
        /// </summary>
        public int ID { get; private set; }
        #endregion

        /// <summary>
        /// Verify this instance of mineral. 
        /// </summary>
        /// <param name="error">Error message.</param>
        public bool Verify(out string error)
        {
            error = "";
            // A null name and an empty name are both rejected. A name made only of spaces passes.
            if (Name == null || Name.Length == 0)
            {
                error = "The name cannot be empty!\n";
            }
            // A value of exactly zero also fails this check.
            if (ValuePerKiloInSetCurrency <= 0)
            {
                // Each failed check appends its own line, so the caller can receive several
                // messages in one string.
                error += "The value cannot be below 0!\n";
            }
            if (error != "")
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    /// <summary>
    /// Place all mineral contained in a rock mass in this list.
    /// </summary>
    [Serializable]
    public class MineralAmountList : List<MineralAmount>
    {
        /// <summary>
        /// Will check if the two list are equal. 
        /// </summary>
        /// <param name="other"></param>
        /// <returns>Always false, the comparison is not supported.</returns>
        public bool IsEqual(MineralAmountList other)
        {
            // This ignores the other list and returns false even for the same list, so callers cannot rely
            // on it to detect equality.
            return false;
        }

        #region ISerializationOwner Members

        /// <summary>
        /// Serializes owned data over a <see cref="SerializationWriter"/> instance.  
        /// </summary>
        /// <param name="writer">Serialization writer</param>
        /// <param name="context">Serialization context. Reserved for future use.</param>
        public void SerializeOwnedData(SerializationWriter writer, object context)
        {
            Serialize(writer, context);
        }

        /// <summary>
        /// Deserializes owned data over a <see cref="SerializationReader"/> instance.  
        /// </summary>
        /// <param name="reader">Serialization reader</param>
        /// <param name="context">Serialization context. Reserved for future use.</param>
        public void DeserializeOwnedData(SerializationReader reader, object context)
        {
            Deserialize(reader, context);
        }
        #endregion

        #region serialization methods

        private void Serialize(SerializationWriter writer, object context)
        {
            // The version number is written first so Deserialize can select the matching layout.
            // Any change to the per-item format needs a new version number here and a new case in
            // Deserialize.
            writer.WriteOptimized((short)1); // version
            // store min amounts
            writer.WriteOptimized(this.Count);
            // Each item is written as a Guid mineral ID followed by a raw double amount. Deserialize must read them back in exactly this order and at these
            // widths.
            for (int i = 0; i < Count; i++)
            {
                writer.Write(this[i].MineralID);
                ((BinaryWriter)writer).Write(this[i].Amount);
            }
        }

        private void Deserialize(SerializationReader reader, object context)
        {
            int ver = reader.ReadOptimizedInt16();
            // An unknown version is skipped without an error, which leaves the list unchanged and
            // leaves the reader positioned just after the version field.
            switch (ver)
            {
                case 1:
                    int count = reader.ReadOptimizedInt32();
                    Guid mineralID; MineralAmount mineral = null; double minAmount;
                    // Read items are appended to whatever the list already holds. The list is not
                    // cleared first, so deserializing into a non-empty list merges the two sets.
                    for (int i = 0; i < count; i++)
                    {
                        // The read order, Guid ID then double amount, must mirror Serialize
                        // exactly.
                        mineralID = reader.ReadGuid();
                        minAmount = ((BinaryReader)reader).ReadDouble();
                        mineral = new MineralAmount(mineralID, minAmount);
                        this.Add(mineral);
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion
    }

    /// <summary>
    /// List of minerals in mineral Storage.
    /// </summary>
    [Serializable]
    public partial class MineralList : List<MineralInfo>
    {
        /// <summary>
        /// Find a mineral in given mineral id and return the found mineral.
        /// </summary>
        /// <param name="mineralID"></param>
        public MineralInfo Find(int mineralID)
        {
            int i = 0;
            while (i < this.Count && this[i].ID != mineralID) i++;
            if (i < this.Count)
                return this[i];
            // Returns null when no mineral has the ID, so callers must check the result before
            // using it.
            return null;
        }
    }

    /// <summary>
    /// Holder for mineral statistics in given period for location.
    /// </summary>
    public class MineralInfoForLocation
    {
        /// <summary>
        /// Location identifier for given location.
        /// </summary>
        public Guid LocID;
        /// <summary>
        /// Name of the location for this 
        /// </summary>
        public string LocationName;
        /// <summary>
        /// Mine area for this location.
        /// </summary>
        public int MineArea;
        /// <summary>
        /// Period for this mineral info.
        /// </summary>
        public int Period;
        /// <summary>
        /// List of minerals in tons in given period for given location.
        /// </summary>
        public List<MineralStatInfo> Minerals = new List<MineralStatInfo>();

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="period">Period for the localion specific mineral info</param>
        /// <param name="locID">Location id for specified location</param>
        /// <param name="mineArea">Mine area for which the given location belogs to.</param>
        /// <param name="locName">Name of the location</param>
        public MineralInfoForLocation(int period, Guid locID, int mineArea, string locName)
        {
            Period = period;
            LocID = locID;
            LocationName = locName;
            MineArea = mineArea;
        }
    }

    /// <summary>
    /// Holds statistics about mineral amount in given period for given location.
    /// </summary>
    public class MineralStatInfo
    {
        /// <summary>
        /// Identifier of mineral (id in mineral table)
        /// </summary>
        public Guid MineralID;
        /// <summary>
        /// Amount of mineral.
        /// </summary>
        public double TotalAmountInGrams;

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="mineralID">Identifier of mineral (id in mineral table)</param>
        public MineralStatInfo(Guid mineralID)
        {
            MineralID = mineralID;
        }
    }

    /// <summary>
    /// Short info about backfill method.
    /// </summary>
    [Serializable]
    public class BackfillMethodInfo
    {
        /// <summary>
        /// Method identifier.
        /// </summary>
        public BackfillMethodEnum Method;
        /// <summary>
        /// Share in percent of the amount a recipient receives with this method, and whether the plant fills it automatically.
        /// </summary>
        public int Percentage = 100;
        public bool AutoFill;
        /// <summary>
        /// Method name (in set language).
        /// </summary>
        public string MethodName;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="method">Method identifier.</param>
        /// <param name="name">Method name (in set language).</param>
        public BackfillMethodInfo(BackfillMethodEnum method)
            : this(method, method.ToString())
        {
        }

        public BackfillMethodInfo(BackfillMethodEnum method, string name)
        {
            Method = method;
            MethodName = name;
        }

        /// <summary>
        /// Get method name in the currently set language.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returning the name makes list and combo controls show the localized method name
            // instead of the struct type.
            return MethodName;
        }
    }
}
