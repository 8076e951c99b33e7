using System;
using System.Runtime.Serialization;
using PelviNor;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// A location is an object of the layout's scene, drawn at its position vertex.
    /// </summary>
    public partial class LocationData : MovingObject
    {
        public LocationData()
            : base("")
        {
        }

        protected LocationData(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            SerializedFields.Read(info, this, typeof(MovingObject));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            SerializedFields.Write(info, this, typeof(MovingObject));
        }

        /// <summary>
        /// A copy placed in the scene (InstanceOf) is a location of its own, with a new ID.
        /// </summary>
        public override SceneElement CopyTo(SceneElement element)
        {
            base.CopyTo(element);
            LocationData copy = element as LocationData;
            if (copy != null)
                copy.ID = Guid.NewGuid();
            return element;
        }
    }
}
