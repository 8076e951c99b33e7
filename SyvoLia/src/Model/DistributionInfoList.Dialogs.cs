namespace SyvoLia.Baseclasses
{
    public partial class DistributionInfoList
    {
        /// <summary>
        /// The factor every distribution of the list is shown with.
        /// </summary>
        public void SetPresentationFactor(double factor)
        {
            foreach (DistributionInfo dist in this)
                dist.PresentationFactor = factor;
        }
    }
}
