/*
 * An ArrayList that accepts only VehicleCost entries through Add and returns them typed through
 * its indexer. It serializes as a count followed by one entry per item, keyed vcCost plus the
 * index, and the deserialization constructor rebuilds the list in that order. Lookups by ID or by
 * name return the first match or null, and Clone builds a deep copy from each entry's Copy.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class VehicleCostList : ArrayList, ISerializable
    {
        public static bool EventsEnabled = true;

        public VehicleCostList()
        {
        }

        #region Deserialization Constructor

        // Deserialization constructor.      
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        protected VehicleCostList(SerializationInfo info, StreamingContext context)
        {
            // Reset the property value using the GetValue method.
            int count = info.GetInt32("vclCount");

            // Items go through base.Add, so the VehicleCost check in the Add override is not
            // applied here.
            for (int i = 0; i < count; i++)
            {
                base.Add(info.GetValue(string.Format("vcCost{0}", i), typeof(VehicleCost)));
            }
        }
        #endregion

        #region ISerializable Members

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("vclCount", Count);

            for (int i = 0; i < Count; i++)
            {
                info.AddValue(string.Format("vcCost{0}", i), this[i]);
            }
        }

        #endregion

        /// <summary>
        /// Hides the untyped indexer for reads only; an entry that is not a VehicleCost makes the
        /// cast throw.
        /// </summary>
        public new VehicleCost this[int index]
        {
            get
            {
                return (VehicleCost)base[index];
            }
        }

        public override int Add(Object value)
        {
            if (!(value is VehicleCost))
                throw new Exception("Only vehicle cost classes can be added to this collection!");

            return base.Add(value);
        }

        public override void RemoveAt(int index)
        {
            VehicleCost delObj = this[index];

            base.RemoveAt(index);
        }

        public override void Remove(Object obj)
        {
            base.Remove(obj);
        }

        public bool Verify(out string Error)
        {
            Error = "";

            for (int i = 0; i < Count; i++)
            {
            }

            return true;
        }

        public VehicleCost FindVehicleCost(int id)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].ID == id)
                    return this[i];
            }

            return null;
        }

        public VehicleCost FindVehicleCost(string name)
        {
            for (int i = 0; i < Count; i++)
            {
                // Exact, case-sensitive string comparison; with duplicate names the earliest entry
                // wins.
                if (this[i].Name == name)
                    return this[i];
            }

            return null;
        }

        /// <summary>
        /// Each copy keeps its source's ID and name. Any exception is written to the console and
        /// null is returned instead of a partial list.
        /// </summary>
        public VehicleCostList Clone()
        {
            VehicleCostList clonedObject = null;

            try
            {
                VehicleCostList list = new VehicleCostList();

                for (int i = 0; i < Count; i++)
                    list.Add(this[i].Copy());

                clonedObject = list;
            }

            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }

            return clonedObject;
        }
    }
}
