using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using static IMOService.WorkManagement;

namespace IMOService
{
    /// <summary>
    /// Information that link an IMOLink to a SyvoliaID
    /// </summary>
    [Serializable]
    public class LinkInfo : ISerializable
    {
        /// <summary>
        /// SyvoliaID to wich the linkInfo is linked
        /// </summary>
        public Guid SyvoLiaID;

        /// <summary>
        /// ImoID to wich the linkInfo is linked
        /// </summary>
        public int ImoID;

        /// <summary>
        /// Name of the linked object in the IMO database
        /// </summary>
        public string ImoName;

        /// <summary>
        /// Equipment in the IMO database; is not serialized since it can be reconstructed from ImoName
        /// </summary>
        public Equipment TheEquipment;

        /// <summary>
        /// Implement ISerializable: custom serialization
        /// </summary>
        /// <param name="info">the SerializationInfo</param>
        /// <param name="context">the StreamingContext</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Bump this version and add a matching case in the deserialization constructor
            // whenever a key is added, so streams written with older layouts still load.
            info.AddValue("V", 2);
            info.AddValue("iid", ImoID);
            info.AddValue("sid", SyvoLiaID);
            info.AddValue("IN", ImoName);
        }

        /// <summary>
        /// Implement ISerializable: needed for deserialization
        /// </summary>
        /// <param name="info">the SerializationInfo</param>
        /// <param name="context">the StreamingContext</param>
        protected LinkInfo(SerializationInfo info, StreamingContext context)
        {
            // The "V" entry selects which keys are present: version 1 streams carry only "iid" and
            // "sid", version 2 adds "IN". An unknown version leaves every field at its default.
            int version = info.GetInt32("V");
            switch (version)
            {
                case 1:
                    ImoID = info.GetInt32("iid");
                    // Guid is a struct, so it is read through GetValue and unboxed rather than
                    // with a typed getter.
                    SyvoLiaID = (Guid)info.GetValue("sid", typeof(Guid));
                    break;
                case 2:
                    ImoID = info.GetInt32("iid");
                    SyvoLiaID = (Guid)info.GetValue("sid", typeof(Guid));
                    // Links restored from version 1 data keep ImoName null.
                    ImoName = info.GetString("IN");
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public LinkInfo() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="syvoLiaID"></param>
        /// <param name="imoID"></param>
        /// <param name="imoName"></param>
        public LinkInfo(Guid syvoLiaID, int imoID,  string imoName)
        {
            this.SyvoLiaID = syvoLiaID;
            this.ImoID = imoID;
            this.ImoName = imoName;
        }

        /// <summary>
        /// To string for the linkInfo class
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // TheEquipment is never serialized, so after deserialization this falls back to the
            // numeric ImoID until the equipment is assigned again.
            if (TheEquipment != null)
            {
                return TheEquipment.Name;
            }
            return ImoID.ToString();
        }
    }
}
