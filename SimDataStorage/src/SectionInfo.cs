using System;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    /// <summary>
    /// A section as an item of a list or combo box; without a section it stands for all (empty id).
    /// </summary>
    public class SectionInfo
    {
        public SectionData TheSection;

        public SectionInfo(SectionData section)
        {
            TheSection = section;
        }

        public Guid SectionID
        {
            get { return TheSection == null ? Guid.Empty : TheSection.GUID; }
        }

        public override string ToString()
        {
            return TheSection == null ? "" : TheSection.Name;
        }
    }
}
