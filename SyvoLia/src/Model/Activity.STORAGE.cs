using System;
using System.Runtime.Serialization;
using Framework.Serialization;

namespace SyvoLia.Baseclasses.OldFormat
{
    /// <summary>
    /// An activity saved in an older format; the deserialization binder maps the old type names here.
    /// </summary>
    [Serializable]
    public class ActivityOldFormat : Activity
    {
        protected ActivityOldFormat(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// A plain Activity with the same content.
        /// </summary>
        public Activity ConvertToNewFormat()
        {
            SerializationWriter writer = new SerializationWriter();
            SerializeOwnedData(writer, null);
            Activity act = new Activity(Type);
            act.DeserializeOwnedData(new SerializationReader(writer.ToArray()), null);
            writer.Close();
            return act;
        }
    }
}
