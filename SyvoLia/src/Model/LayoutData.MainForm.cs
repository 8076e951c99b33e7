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
        /// Shows or hides all sections for the user; each is then visible as the model decides.
        /// </summary>
        public void SetAllVisible(bool visible, ModelDataHolder model)
        {
            foreach (SectionData section in Sections)
                section.VisibleByUser = visible;
            foreach (SectionData section in Sections)
                section.Visible = model.GetVisibility(section);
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

        /// <summary>
        /// Gives each segment already worked on (metres done at start) a random start activity in
        /// its section's cycle; an activity done only by chance is kept only as often as its chance.
        /// </summary>
        public void SetRandomStartActivity()
        {
            Random rnd = new Random();
            foreach (SectionData section in Sections)
            {
                ActivityCycle cycle = section.ActivityCycle;
                if (cycle == null || cycle.Count == 0)
                    continue;
                foreach (SectionData segment in section.GetSegmentList())
                {
                    if (segment.MetersDoneAtStart <= 0)
                        continue;
                    int index;
                    do
                    {
                        index = Math.Max(rnd.Next(cycle.Count + 1) - 1, 0);
                    }
                    while (cycle[index].IntervalType == Activity.IntervalTypeEnum.Random && rnd.Next(100) - 1 > cycle[index].Chans2PerformActivity);
                    segment.StartInfo = new StartState();
                    segment.StartInfo.ActivityIndex = index;
                }
            }
        }
    }
}
