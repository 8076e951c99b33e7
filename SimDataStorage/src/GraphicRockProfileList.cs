using System;
using System.Collections.Generic;
using SyvoLia.Baseclasses;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace SimDataStorage
{
    /// <summary>
    /// Rock profile list that tracks a default profile by GUID and clears it when that profile is
    /// removed.
    /// </summary>
    [Serializable]
    public class GraphicRockProfileList : RockProfileList
    {
        /// <summary>
        /// If GUID is not defined or not found the RockProfile is clear (Guid.Empty). 
        /// In this case always use first item in a list or generate a new default if the list is empty.
        /// </summary>
        public System.Guid useAsDefaultGUID = System.Guid.Empty;

        public GraphicRockProfileList()
            : base()
        { 
        }

        /// <summary>
        /// Deep copy made by a binary round trip through a memory stream. Returns null on failure.
        /// </summary>
        public GraphicRockProfileList Clone()
        {
            GraphicRockProfileList cloneObject = null;
            MemoryStream ms = new MemoryStream();
            BinaryFormatter bf = new BinaryFormatter();

            try
            {
                bf.Serialize(ms, this);

                ms.Position = 0;
                cloneObject = (GraphicRockProfileList)bf.Deserialize(ms);

                ms.Close();
            }
            catch (Exception ex)
            {
                if (ms != null && ms.CanRead) ms.Close();
                Console.WriteLine(ex.Message);
            }
            return cloneObject;
        }

        #region Override List methods to be able to generate events too

        public override void Remove(object obj)
        {
            // The cast throws for items that are not a GraphicRockProfile.
            if (((GraphicRockProfile)obj).GUID.Equals(this.useAsDefaultGUID)) this.useAsDefaultGUID = System.Guid.Empty;
            base.Remove (obj);
        }
        public override void RemoveAt(int index)
        {
            if (this[index].GUID.Equals(this.useAsDefaultGUID)) this.useAsDefaultGUID = System.Guid.Empty;
            base.RemoveAt(index);
        }
        #endregion

        /// <summary>
        /// Finds and returns the first profile matching the GUID. Otherwise returns null.
        /// </summary>
        /// <param name="guid">The GUID to search for.</param>
        /// <returns>Otherwise returns null.</returns>
        public GraphicRockProfile FindProfile(System.Guid guid)
        {
            for (int i = 0; i < this.Count; i++)
            {
				if (((GraphicRockProfile)this[i]).GUID == guid)
				{
					return (GraphicRockProfile)this[i];
				}
            }
            return null;
        }

        /// <summary>
        /// If GUID is not defined or not found the useAsDefaultGUID is clear (set to Guid.Empty). 
        /// In this case always use first item in a list or generate a new default if the list is empty.
        /// </summary>
        public System.Guid UseAsDefaultGUID
        {
            get
            {
                return this.useAsDefaultGUID;
            }
            // Only Guid.Empty or the GUID of a profile in the list is stored; otherwise the
            // default is cleared.
            set
            {
                if (value == System.Guid.Empty)
                {
                    this.useAsDefaultGUID = value;
                    return;
                }
                if (this.Count == 0) this.useAsDefaultGUID = Guid.Empty;
                int index = 0;
                for (index = 0; index < this.Count; index++)
                {
                    if (((GraphicRockProfile)this[index]).GUID.Equals(value)) break;
                }
                if (index < this.Count) this.useAsDefaultGUID = value;
                else this.useAsDefaultGUID = Guid.Empty;
            }
        }

        public new GraphicRockProfile this[int index]
        {
            get
            {
                return (GraphicRockProfile)base[index];
            }
        }
    }
}
