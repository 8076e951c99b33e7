namespace SyvoLia.Baseclasses
{
    public partial class MasterLocationData
    {
        /// <summary>
        /// Bit-mask of the production modules active for this location, bits from ProductionTypeEnum.
        /// </summary>
        public int ActiveProductionModules;
    }
}
