namespace SyvoLia.Baseclasses
{
    public partial class DebugInfo
    {
        /// <summary>
        /// Settings with no stop point and no debug file, not enabled.
        /// </summary>
        public DebugInfo()
        {
        }
    }
}
