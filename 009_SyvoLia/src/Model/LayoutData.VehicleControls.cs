using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    public partial class LayoutData
    {
        /// <summary>
        /// The development sections an activity is under way in.
        /// </summary>
        public List<SectionData> GetActiveHeadings()
        {
            return Sections.FindAll(s => s.DevelopmentSection && s.CurrentActivity != null);
        }
    }
}
