namespace SyvoLia.Baseclasses
{
    public partial class SectionData
    {
        public DistributionInfoList StartDelay;
        public bool LoadingToTruckIsDoneAtLocation;
        public bool PrioritizedLocationForLTandCleaning;
        /// <summary>
        /// Longest hole to drill in metres; 0 is unlimited.
        /// </summary>
        public double MaxDrillLength;

        public bool IsSubSection { get { return SubSection; } }
    }
}
