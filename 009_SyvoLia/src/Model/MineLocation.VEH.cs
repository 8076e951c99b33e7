namespace SyvoLia.Baseclasses
{
    public partial class MineLocation
    {
        /// <summary>
        /// The vehicle that shall start its work here; set when the run starts.
        /// </summary>
        public MineVehicle BlockedUntilCheckedBy;

        /// <summary>
        /// True when the location is loaded until it is empty.
        /// </summary>
        public bool LoadUntilEmpty
        {
            get { return LoadUntilEmptyMode == LoadAmountModeEnum.LoadUntilEmpty; }
            set { LoadUntilEmptyMode = value ? LoadAmountModeEnum.LoadUntilEmpty : LoadAmountModeEnum.UseDefault; }
        }

        /// <summary>
        /// The rock at the location; a location holds no remuck rock apart from its own.
        /// </summary>
        public RockInfo GetRockAtLoc(bool includeRemuck, int spot, out bool isRemuck)
        {
            isRemuck = false;
            return GetRockAtLoc(spot);
        }
    }
}
