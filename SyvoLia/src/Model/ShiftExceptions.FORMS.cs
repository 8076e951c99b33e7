using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    public partial class ShiftExceptions
    {
        public string Name = "Shift exception";

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("gseName", Name);
        }
    }
}
