namespace SyvoLia.Baseclasses
{
    public partial class Activity
    {
        /// <summary>
        /// For the fast serializer, which makes an activity of a cycle and then reads it with
        /// DeserializeOwnedData (Cloner.Clone of a cycle list goes this way).
        /// </summary>
        private Activity()
        {
        }
    }
}
