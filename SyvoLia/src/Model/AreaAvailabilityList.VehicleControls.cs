namespace SyvoLia.Baseclasses
{
    public partial class AreaAvailabilityList
    {
        /// <summary>
        /// False, with the messages, when a used entry has no area or a faulty time list.
        /// </summary>
        public bool Verify(out string error)
        {
            error = "";
            string listError;
            foreach (AreaAvailabilityInfo info in this)
            {
                if (!info.Enable)
                    continue;
                if (info.Areas == null || info.Areas.Count == 0)
                    error += "An area availability has no areas.\n";
                foreach (DistributionInfoList list in new[] { info.Mtbf, info.Mttr })
                    foreach (DistributionInfo distribution in list)
                        if (!distribution.Verify(out listError))
                            error += listError + "\n";
            }
            return error == "";
        }
    }
}
