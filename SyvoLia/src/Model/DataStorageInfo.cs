using System;
using System.Collections;
using System.IO;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class ResourcePoolInformationList : ArrayList
    {
        public override int Add(object value)
        {
            if (value is ResourcePoolInformation)
            {
                return base.Add(value);
            }
            return -1;
        }

        public ResourcePoolInformation FindPool(Guid guid)
        {
            int i = 0;
            // Linear search for the first pool with a matching GUID; returns null when none
            // matches.
            while (i < base.Count && this[i].ResourcePoolGuid != guid)
            {
                i++;
            }

            if (i < base.Count)
            {
                return this[i];
            }
            return null;
        }

        public ResourcePoolInformation this[int index]
        {
            get
            {
                return (ResourcePoolInformation)base[index];
            }
        }

        /// <summary>
        /// Deep copy through a binary serialization round trip; on any failure the message is
        /// written to the console and null is returned.
        /// </summary>
        public ResourcePoolInformationList Clone()
        {
            ResourcePoolInformationList list = null;
            MemoryStream ms = null;
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter format = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            try
            {
                // Create a memory stream
                ms = new MemoryStream();

                // Serialize the object
                format.Serialize(ms, this);

                // Rewind the stream
                ms.Position = 0;

                // Deserialize the object to a new object
                list = (ResourcePoolInformationList)format.Deserialize(ms);

                // Close the stream
                ms.Close();

                // Clear references
                ms = null;
                format = null;
            }
            catch (Exception e)
            {
                if (ms != null && ms.CanRead)
                {
                    ms.Close();
                }
                Console.WriteLine(e.Message);
            }

            return list;
        }

        public bool IsEqual(ResourcePoolInformationList other)
        {
            if (other == null || this.Count != other.Count)
            {
                return false;
            }
            else
            {
                // Pools are matched by GUID, so order is ignored. Only this list is walked, so
                // duplicate GUIDs can make unequal lists compare equal.
                for (int i = 0; i < this.Count; i++)
                {
                    int k = 0;
                    while (k < other.Count && !other[k].ResourcePoolGuid.Equals(this[i].ResourcePoolGuid))
                    {
                        k++;
                    }
                    if (k >= other.Count)
                    {
                        return false;
                    }
                    else if (!this[i].IsEqual(other[k]))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }

    [Serializable]
    public class ResourcePoolInformation
    {
        public int Count;
        public int Desired;
        public Guid ResourcePoolGuid;
        public int ID;

        public ResourcePoolInformation(Guid resourcePoolGuid, int id, int count)
        {
            Count = count;
            ResourcePoolGuid = resourcePoolGuid;
            ID = id;
        }

        public bool IsEqual(ResourcePoolInformation other)
        {
            // All four fields must match, including Desired, which the constructor never sets and
            // which therefore starts at 0.
            if (this.Count == other.Count && this.Desired == other.Desired && this.ID == other.ID &&
                this.ResourcePoolGuid.Equals(other.ResourcePoolGuid))
            {
                return true;
            }
            return false;
        }
    }

    [Serializable]
    public class GlobalBoulderInfo
    {
        public LocationEnum LocationType;
        public int[] OreData;
        public int[] WasteData;

        public GlobalBoulderInfo(LocationEnum type)
        {
            this.LocationType = type;
            this.OreData = new int[3];
            this.WasteData = new int[3];
        }

    }
}
