using System;

namespace SyvoLia.Baseclasses
{
    public partial class DistributionInfoList
    {
        public DistributionInfoList(ValueBasisEnum valueBasis) : this(valueBasis, false)
        {
        }

        /// <summary>
        /// A list counted per distance when the activity time basis is per distance, otherwise per activity.
        /// </summary>
        public DistributionInfoList(Activity.ActivityTimeTypeEnum timeBasis, bool useFaceProfiles = false)
            : this(timeBasis == Activity.ActivityTimeTypeEnum.PerDistance ? ValueBasisEnum.PerDistance : ValueBasisEnum.PerActivity, useFaceProfiles)
        {
        }
    }
}
