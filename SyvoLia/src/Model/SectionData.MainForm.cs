using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    public partial class SectionData : ISequenceStatistics, IStatusDataObject
    {
        /// <summary>
        /// Development and production totals of the section per time span, filled by a run.
        /// </summary>
        public StatisticsList StatisticDateStatistics = new StatisticsList();

        /// <summary>
        /// The activities done in the section in time order, filled by a run; null when none were kept.
        /// </summary>
        public SequenceStatistic StatisticsSequence { get; set; }

        public bool DoesSequenceStatisticExist
        {
            get { return StatisticsSequence != null && StatisticsSequence.GetFirst() != null; }
        }

        [NonSerialized]
        private Dictionary<Type, object> statusData;

        /// <summary>
        /// The status data of type T the screens keep for the section, made with the section as argument on first use.
        /// </summary>
        public T GetStatusData<T>()
        {
            if (statusData == null)
                statusData = new Dictionary<Type, object>();
            object data;
            if (!statusData.TryGetValue(typeof(T), out data))
                statusData[typeof(T)] = data = Activator.CreateInstance(typeof(T), this);
            return (T)data;
        }

        /// <summary>
        /// The cycle the section is worked with; this model keeps no per-section changes to it.
        /// </summary>
        public ActivityCycle ActivityCycleWithModifications
        {
            get { return ActivityCycle; }
        }

        /// <summary>
        /// Gives the section and its segments the cycle; the segments start again at its first activity.
        /// </summary>
        public void SetActivityCycle(ModelDataHolder model, ActivityCycle cycle)
        {
            ActivityCycle = cycle;
            foreach (SectionData segment in GetSegmentList())
                segment.ActivityCycle = cycle;
            SetValidActivities4Segments();
        }

        /// <summary>
        /// The segments start at the first activity of the section's cycle.
        /// </summary>
        public void SetValidActivities4Segments()
        {
            foreach (SectionData segment in GetSegmentList())
                if (segment.StartInfo != null)
                    segment.StartInfo.ActivityIndex = 0;
        }

        private MaterialList materialCosts;

        /// <summary>
        /// The section's cost per metre of each defined material; a material defined later joins with no cost.
        /// </summary>
        public MaterialList MaterialCosts
        {
            get
            {
                if (materialCosts == null)
                    materialCosts = new MaterialList();
                if (ModelDataHolder.DefinedMaterials != null)
                    foreach (MaterialInfo material in ModelDataHolder.DefinedMaterials)
                        if (materialCosts.FindMaterial(material.GUID) == null)
                            materialCosts.Add(material.Clone());
                return materialCosts;
            }
        }

        /// <summary>
        /// The length to produce: the drawn length with the difference set for production.
        /// </summary>
        public double ProductionDistance
        {
            get { return Length + ProductionDistanceDiff; }
        }

        /// <summary>
        /// The section's value of the attribute, null when it has none.
        /// </summary>
        public string GetAttributeValue(Guid attribute)
        {
            string value = null;
            if (Attributes != null)
                Attributes.TryGetValue(attribute, out value);
            return value;
        }

        /// <summary>
        /// The colour the views draw the section in.
        /// </summary>
        public void SetColour(float[] colour)
        {
            ((SectionGraphics)GetDrawingGraphics()).SetColour(colour);
        }
    }
}
