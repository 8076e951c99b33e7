using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    public partial class InfoList
    {
        /// <summary>
        /// The entries ordered by category (activity type) and then id.
        /// </summary>
        public List<Info> GetSortedList()
        {
            List<Info> sorted = new List<Info>(List);
            sorted.Sort((a, b) => a.Category != b.Category ? a.Category.CompareTo(b.Category) : a.ID.CompareTo(b.ID));
            return sorted;
        }
    }
}
