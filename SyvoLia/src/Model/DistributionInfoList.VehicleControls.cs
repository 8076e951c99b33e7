using System;

namespace SyvoLia.Baseclasses
{
    public partial class DistributionInfoList
    {
        /// <summary>
        /// The distribution of the type for the face profile with the GUID; null if none or the
        /// list keeps no face profiles.
        /// </summary>
        public DistributionInfo FindDistribution(Guid faceProfileGuid, DistributionInfo.DistributionEnum type)
        {
            if (UseFaceProfiles)
            {
                for (int n = 0; n < Count; n++)
                {
                    if (FaceProfileInfos[n].GUID == faceProfileGuid && this[n].DistributionType == type)
                        return this[n];
                }
            }
            return null;
        }

        /// <summary>
        /// Removes the distribution and its face profile entry; nothing if it is not in the list.
        /// </summary>
        public void RemoveDistribution(DistributionInfo di)
        {
            int index = IndexOf(di);
            if (index >= 0)
            {
                RemoveAt(index);
                if (m_UseFaceProfiles)
                {
                    FaceProfileInfos.RemoveAt(index);
                }
            }
        }
    }
}
