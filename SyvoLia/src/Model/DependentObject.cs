/*
 * Keeps links from one object to another by integer id, together with the trigger type, trigger
 * condition, link type, time offset, link action and whether the target is a section, plus an
 * optional in-memory reference to the target. DependentObjectList finds links by id, compares
 * lists regardless of order, and writes a version, a count and then each link's own record. Each
 * link has two save paths: the custom writer and reader with inner versions 1 to 3, and .NET
 * ISerializable, whose GetObjectData wraps the custom bytes in a dobjdata entry and whose
 * constructor also reads older field-by-field data. The in-memory reference is in neither format.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// A list saved through its own versioned writer rather than field by field; items are found by
    /// DependentID with linear scans, so lookup cost grows with the count.
    /// </summary>
    [Serializable]
    public class DependentObjectList : List<DependentObject>, Framework.Serialization.IOwnedDataSerializableAndRecreatable
    {
        #region IOwnedDataSerializableAndRecreatable Members

        /// <summary>
        /// Returns the first item whose DependentID equals id, or null; when ids repeat, later
        /// items with that id are never returned.
        /// </summary>
        public DependentObject FindObject(int id)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].DependentID == id)
                {
                    return this[i];
                }
            }
            return null;
        }

        public bool ObjectIDExist(int id)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].DependentID == id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Order-independent comparison. A match in the other list is not used up, so duplicates can make
        /// lists with different contents compare as equal. A null other list throws.
        /// </summary>
        public bool IsEqual(DependentObjectList other)
        {
            // Lists of different lengths are unequal without any item being compared.
            if (this.Count == other.Count)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    int k;
                    for (k = 0; k < other.Count; k++)
                    {
                        if (this[i].IsEqual(other[k]))
                        {
                            break;
                        }
                    }
                    // k reaches other.Count only when no item of other matched this[i]; e.g. this
                    // [A, C] against other [A, B] stops and returns false at C.
                    if (k == other.Count)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        public void SerializeOwnedData(Framework.Serialization.SerializationWriter writer, object context)
        {
            this.Serialize(writer, context);
        }

        public void DeserializeOwnedData(Framework.Serialization.SerializationReader reader, object context)
        {
            this.Deserialize(reader, context);
        }

        private void Serialize(Framework.Serialization.SerializationWriter writer, object context)
        {
            // Version 1 of the list layout is a version number, a count, then each item's own
            // versioned data. The version number is read back but not checked.
            short ver = 1;

            writer.WriteOptimized(ver);
            writer.WriteOptimized(this.Count);
            for (int i = 0; i < this.Count; i++)
            {
                // Each item writes its own version number first, so every item is read back with
                // its own layout.
                this[i].SerializeOwnedData(writer, context);
            }
        }

        private void Deserialize(Framework.Serialization.SerializationReader reader, object context)
        {
            short ver = reader.ReadOptimizedInt16();
            int count = reader.ReadOptimizedInt32();

            DependentObject dependent = null;
            for (int i = 0; i < count; i++)
            {
                // Each record is read into a fresh object, so fields that the record's version
                // lacks keep the parameterless defaults (DependentID -1, EnableObject,
                // ObjectTypeIsSection true). Items are appended to whatever the list already
                // holds, not put in its place.
                dependent = new DependentObject();
                dependent.DeserializeOwnedData(reader, context);
                this.Add(dependent);
            }
        }

        #endregion

    }

    [Serializable]
    public partial class DependentObject : ISerializable, Framework.Serialization.IOwnedDataSerializableAndRecreatable
    {
        #region Variables
        /// <summary>
        /// Stays -1 until a constructor or deserialization sets it.
        /// </summary>
        public int DependentID = -1;
        public TriggerTypeEnum DependentType = TriggerTypeEnum.EnableObject;
        public TriggerOnEnum TriggerOn;
        public LinkActionTypeEnum LinkAction;
        /// <summary>
        /// Several names share one value: LINK_TYPE_FS, FROM_BEGINNING and FromEnd equal EndToStart
        /// (0); LINK_TYPE_SS, FROM_ANCHOR and FromStart equal StartToStart (1); StartToEnd is 2.
        /// Only the number is saved, so any of these names reads back as the same value.
        /// </summary>
        public enum LinkTypeEnum
        {
            EndToStart,
            StartToStart,
            StartToEnd,
            LINK_TYPE_FS = EndToStart,
            LINK_TYPE_SS = StartToStart,
            FROM_BEGINNING = EndToStart,
            FROM_ANCHOR = StartToStart,
            FromStart = StartToStart,
            FromEnd = EndToStart
        }
        public LinkTypeEnum LinkType;
        public int TimeFromEvent;
        public bool ObjectTypeIsSection = true;   // On default
        /// <summary>
        /// Set only by the six-argument constructor; neither save path writes it.
        /// </summary>
        internal object theObject;
        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every field at its default; the list's Deserialize creates items this way before
        /// filling them.
        /// </summary>
        public DependentObject()
        {
        }

        /// <summary>
        /// TriggerOn and LinkAction are not set here and keep their zero values.
        /// </summary>
        public DependentObject(int dependentID, bool typeIsSection, TriggerTypeEnum depType, LinkTypeEnum linkType, int timeFromEvent, object tObject)
        {
            this.DependentID = dependentID;
            this.DependentType = depType;
            this.theObject = tObject;
            this.LinkType = linkType;
            this.TimeFromEvent = timeFromEvent;

            // A given object decides the kind: anything that is not a SectionData counts as
            // a location. typeIsSection is used only when no object is given.
            if (tObject != null)
            {
                if (!(tObject is SectionData))
                {
                    this.ObjectTypeIsSection = false;
                }
            }
            else
            {
                this.ObjectTypeIsSection = typeIsSection;
            }
        }

        #endregion

        #region Temporay serialization

        // Serialization function
        protected DependentObject(SerializationInfo info, StreamingContext context)
        {
            // Check version number
            int doVer = 0;
            // Data written before versioning has no "doVer" entry; the failed lookup leaves the
            // version at 0.
            try
            {
                doVer = info.GetInt32("doVer");
            }
            catch { }

            // Version 0 is the layout without a doVer entry and 1 the packed byte array; any other
            // number throws.
            switch (doVer)
            {
                case 0:
                    // Version 0 stores only these three fields; LinkType, TimeFromEvent and
                    // LinkAction stay 0 and ObjectTypeIsSection stays true.
                    this.DependentID = info.GetInt32("DependentID");
                    this.DependentType = (TriggerTypeEnum)info.GetValue("DependentType",
                        typeof(TriggerTypeEnum));
                    try
                    {
                        // Older version 0 data may lack "TON"; TriggerOn then keeps its default
                        // value.
                        this.TriggerOn = (TriggerOnEnum)info.GetValue("TON", typeof(TriggerOnEnum));
                    }
                    catch { }
                    break;
                case 1:
                    // Get the serialized data to serialize it and the deserialize it
                    byte[] buffer = (byte[])info.GetValue("dobjdata", typeof(byte[]));
                    // The bytes begin with their own inner version (1 to 3), read by the same
                    // Deserialize the list uses.
                    Framework.Serialization.SerializationReader rw = new Framework.Serialization.SerializationReader(buffer);
                    // Use the Deserialize function
                    this.Deserialize(rw, null);
                    rw.Close();
                    break;
                default:
                    throw new Exception("Not supported version for dependent object class!");
            }
        }

        // Serialization function
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Always writes version 1: the fields are packed into a byte array by the custom
            // writer and read back in the case 1 branch.
            info.AddValue("doVer", 1);        // Latest serialization version
            // Serialize the object
            Framework.Serialization.SerializationWriter rw = new Framework.Serialization.SerializationWriter();
            // The same bytes the list stores for each item, so both save paths share one field
            // layout.
            this.Serialize(rw, null);
            info.AddValue("dobjdata", rw.ToArray());
            rw.Close();
        }

        #endregion

        #region IDependentObject Members
        /// <summary>
        /// Five fields decide equality; ObjectTypeIsSection, LinkAction and the held object are not
        /// compared, so links that differ only in those count as equal. A null other throws.
        /// </summary>
        public bool IsEqual(DependentObject other)
        {
            if (this.DependentID == other.DependentID && this.DependentType == other.DependentType
                && this.TriggerOn == other.TriggerOn && this.TimeFromEvent == other.TimeFromEvent
                && this.LinkType == other.LinkType)
            {
                return true;
            }
            return false;
        }

        public object TheObject
        {
            get
            {
                // The object the link was made with; null after loading.
                return this.theObject;
            }
        }

        #endregion

        #region IOwnedDataSerializableAndRecreatable Members

        public void SerializeOwnedData(Framework.Serialization.SerializationWriter writer, object context)
        {
            Serialize(writer, context);
        }

        public void DeserializeOwnedData(Framework.Serialization.SerializationReader reader, object context)
        {
            Deserialize(reader, context);
        }

        private void Serialize(Framework.Serialization.SerializationWriter writer, object context)
        {
            // The version 2 layout adds ObjectTypeIsSection, version 3 LinkAction. Version 1 data leaves it at its
            // default of true, and unknown versions read nothing.
            short ver = 3;

            // The version must come first, because Deserialize branches on it before reading
            // anything else.
            writer.WriteOptimized(ver);
            // DependentID is written fixed-width with Write and read with ReadInt32, while the
            // other numbers use the optimized forms; each read must match its write in kind and
            // order.
            writer.Write(this.DependentID);
            writer.WriteOptimized((int)this.DependentType);
            writer.WriteOptimized((int)this.TriggerOn);
            writer.WriteOptimized((int)this.LinkType);
            writer.WriteOptimized(this.TimeFromEvent);
            writer.Write(this.ObjectTypeIsSection);
            // LinkAction goes last, so version 3 data is version 2 data plus one trailing field,
            // which lets cases 2 and 3 share one branch.
            writer.WriteOptimized((int)this.LinkAction);
        }

        private void Deserialize(Framework.Serialization.SerializationReader reader, object context)
        {
            short ver = reader.ReadOptimizedInt16();

            switch (ver)
            {
                // Version 1 reads five fields; ObjectTypeIsSection and LinkAction keep whatever
                // the object held before the call.
                case 1:
                    {
                        this.DependentID = reader.ReadInt32();
                        this.DependentType = (TriggerTypeEnum)reader.ReadOptimizedInt32();
                        this.TriggerOn = (TriggerOnEnum)reader.ReadOptimizedInt32();
                        this.LinkType = (LinkTypeEnum)reader.ReadOptimizedInt32();
                        this.TimeFromEvent = reader.ReadOptimizedInt32();
                    }
                    break;
                case 2:
                case 3:
                    {
                        this.DependentID = reader.ReadInt32();
                        this.DependentType = (TriggerTypeEnum)reader.ReadOptimizedInt32();
                        this.TriggerOn = (TriggerOnEnum)reader.ReadOptimizedInt32();
                        this.LinkType = (LinkTypeEnum)reader.ReadOptimizedInt32();
                        this.TimeFromEvent = reader.ReadOptimizedInt32();
                        this.ObjectTypeIsSection = reader.ReadBoolean();
                        // Version 2 data leaves LinkAction as it was, which is Location (0) on a
                        // freshly created object.
                        if (ver > 2) this.LinkAction = (LinkActionTypeEnum)reader.ReadOptimizedInt32();
                    }
                    break;
            }
        }

        #endregion
    }
}
