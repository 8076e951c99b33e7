using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    public partial class LayoutData
    {
        public SectionData FindSection(Guid id)
        {
            return Sections.Find(s => s.GUID == id);
        }

        /// <summary>
        /// The sections that are developed (driven) during the simulation.
        /// </summary>
        public List<SectionData> FindDevelopmentSubSections()
        {
            return Sections.FindAll(s => s.DevelopmentSection);
        }

        /// <summary>
        /// Drops the production distance corrections of the sections: each is worked over its own length.
        /// </summary>
        public void ResetProductionLength(List<SectionData> sections)
        {
            foreach (SectionData section in sections)
                section.ProductionDistanceDiff = 0;
        }
    }
}
