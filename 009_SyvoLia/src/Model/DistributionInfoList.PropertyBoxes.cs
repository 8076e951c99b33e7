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

        /// <summary>
        /// The distribution of the given type kept for the face profile with this GUID; null if none.
        /// </summary>
        public DistributionInfo FindDistribution(Guid faceProfileGuid, DistributionInfo.DistributionEnum type)
        {
            if (UseFaceProfiles)
                for (int n = 0; n < Count; n++)
                    if (FaceProfileInfos[n].GUID == faceProfileGuid && this[n].DistributionType == type)
                        return this[n];
            return null;
        }

        /// <summary>
        /// Removes the distribution itself, with its face profile entry when the list keeps them.
        /// </summary>
        public void RemoveDistribution(DistributionInfo di)
        {
            int index = IndexOf(di);
            if (index < 0)
                return;
            RemoveAt(index);
            if (m_UseFaceProfiles)
                FaceProfileInfos.RemoveAt(index);
        }
    }
}
