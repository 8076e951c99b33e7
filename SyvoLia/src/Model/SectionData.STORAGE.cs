using System;

namespace SyvoLia.Baseclasses
{
    public partial class SectionData
    {
        /// <summary>
        /// Priority the user gave the section.
        /// </summary>
        public int UserPrio;
        /// <summary>
        /// Mine area the section lies in.
        /// </summary>
        public int Area;
        /// <summary>
        /// Activity cycle worked in the section.
        /// </summary>
        public ActivityCycle ActivityCycle;
        /// <summary>
        /// Ids of the light vehicle disturbance and precheck configurations of the section.
        /// </summary>
        public Guid LightVehicleDisturbanceConfiguration, ActivityPrecheckConfiguration;
        /// <summary>
        /// Minerals in the rock of the section.
        /// </summary>
        public MineralAmountList MineralAmounts = new MineralAmountList();
        /// <summary>
        /// Id of the section in stored data and lists.
        /// </summary>
        public Guid GUID = Guid.NewGuid();
        /// <summary>
        /// Id of the section in the simulator and its animation: the GUID.
        /// </summary>
        public new Guid ID
        {
            get { return GUID; }
        }
        /// <summary>
        /// The state the work at the section starts in; null to start from the beginning.
        /// </summary>
        public StartState StartInfo;
        /// <summary>
        /// Cement types used at the section.
        /// </summary>
        public CementInfo[] CementData;

        public System.Collections.Generic.List<SectionData> GetSegmentList()
        {
            return System.Linq.Enumerable.ToList(System.Linq.Enumerable.OfType<SectionData>(GetSegments()));
        }
        /// <summary>
        /// Flags of the properties a segment overrides; 1 for the rock properties.
        /// </summary>
        public int OverridedPropertiesInSegment;
    }
}
