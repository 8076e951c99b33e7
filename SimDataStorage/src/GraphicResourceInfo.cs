using System;
using System.Collections.Generic;
using System.Text;
using Framework.Serialization;
using SyvoLia.Baseclasses;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace SimDataStorage
{
    /// <summary>
    /// A class containing info for resources.
    /// </summary>
    [Serializable]
    public class GraphicResourceInfo : ResourceInfo, ISerializable
    {
        #region constructors and destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="guid">Resource guid, an empty guid generates a new one.</param>
        /// <param name="id">-1 will automatically generate unique identifier, otherwice positive integer which we are just adding to unique id system.</param>
        public GraphicResourceInfo(Guid guid, int id)
            : base(id)
        {
            // Guid.Empty acts as the request for a new GUID. Any other value is kept, so a
            // restored resource keeps its identity.
            if (guid == Guid.Empty)
                this.guid = Guid.NewGuid();
            else
                this.guid = guid;
        }
        #endregion

        #region "ISerializable"

        /// <summary>
        /// Serialization info for this specific resource.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected GraphicResourceInfo(SerializationInfo info, StreamingContext context) : base(info,context)
        {
            // These keys must match those written in GetObjectData. The grVer entry is written
            // there but not read here, and a missing key throws SerializationException.
            Name = info.GetString("grName");
            guid = (Guid)info.GetValue("grGUID", typeof(Guid));
            shiftGuid = (Guid)info.GetValue("grShift", typeof(Guid));
            StatisticUtilization = info.GetDouble("grUtil");
        }

        /// <summary>
        /// Will get all the data that needs to be serialized.
        /// </summary>
        /// <param name="info">SerializationInfo instance.</param>
        /// <param name="context">Streaming context used.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // The version is written so the format can be told apart on load. Its key must not
            // clash with any key written by the base class.
            info.AddValue("grVer", 1);
            info.AddValue("grName", Name);
            info.AddValue("grGUID", guid);
            info.AddValue("grShift", shiftGuid);
            info.AddValue("grUtil", StatisticUtilization);
        }
        #endregion


        /// <summary>
        /// Guid.Empty means that no shift schedule is assigned.
        /// </summary>
        private Guid shiftGuid = Guid.Empty;
        private Guid guid = Guid.Empty;

        /// <summary>
        /// Verify this instance for errors.
        /// </summary>
        /// <param name="error">Output error.</param>
        public bool Verify(out string error)
        {
            error = "";
            // There are no checks yet, so this always returns true with an empty error.
            if (error != "")
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// This function checks shift schedule and updates the shift guid accordingly. Because shift schedules can somehow become empty, and then there would be an
        /// unknown shift guid registered to this resource preventing the saving of this resource. This function checks if the guid is null or not in the shift schedule
        /// and if it is not resets it to a empty guid.
        /// </summary>
        /// <param name="list">List of shift schedules to check guid for.</param>
        public void CheckShiftSchedule(GraphicShiftScheduleList list)
        {
            // A GUID that the list no longer knows is cleared, so the resource never points at a
            // removed shift schedule. An empty GUID is left unchanged, and list must not be null.
            if (!shiftGuid.Equals(Guid.Empty) && list.FindShift(shiftGuid) == null)
                shiftGuid = Guid.Empty;
        }

        /// <summary>
        /// Shift schedule GUID of this resource.
        /// </summary>
        public Guid ShiftGuid
        {
            get
            {
                return shiftGuid;
            }
            set
            {
                shiftGuid = value;
            }
        }

        /// <summary>
        /// A assigned GUID for this resource.
        /// </summary>
        public Guid GUID
        {
            // There is no setter, so the GUID is fixed once the constructor or deserialization has
            // set it.
            get
            {
                return guid;
            }
        }
    }
}
