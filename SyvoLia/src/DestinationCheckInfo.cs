/*
 * Pairs a destination list with a maximum allowed destination value.
 */
namespace SyvoLia.Baseclasses
{
    public class DestinationCheckInfo
    {
        /// <summary>
        /// Each instance starts with its own empty list.
        /// </summary>
        public DestinationInfoList DestinationList = new DestinationInfoList();
        /// <summary>
        /// Starts at -1.
        /// </summary>
        public double MaximumAllowedDestnation = -1;
    }
}
