/*
 * A list of shifts that serializes itself as a count plus one numbered entry per shift, and finds
 * shifts by ID or GUID.
 */
using System;
using Framework.Serialization;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// A list which can only hold shift items
	/// </summary>
    [Serializable]
    public class ShiftList : List<Shift>, System.Runtime.Serialization.ISerializable
	{
        public ShiftList()
		{
        }

        protected ShiftList(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Entries are read back under the same numbered keys GetObjectData writes, "ssI0" up
            // to count minus one, so order is kept.
            int count = info.GetInt32("ssC");

            for(int i=0;i<count;i++)
            {
                this.Add((Shift)info.GetValue(string.Format("ssI{0}", i), typeof(Shift)));
            }
        }

        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("ssC", this.Count);

            for(int i=0;i<this.Count;i++)
            {
                info.AddValue(string.Format("ssI{0}", i), this[i]);
            }
        }

        public Shift FindShift(int shiftID)
        {
            // Returns the first shift with the ID, or null if none matches; any later duplicates
            // are not reached.
            return this.Find(s => s.ID == shiftID);
        }

        /// <summary>
        /// Returns the first shift with the GUID, or null if none matches.
        /// </summary>
        public Shift FindShift(Guid guid)
        {
            return this.Find(s => s.GUID == guid);
        }
	}
}
