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
        /// Flags of the properties a segment overrides; 1 for the rock properties.
        /// </summary>
        public int OverridedPropertiesInSegment;
    }
}
