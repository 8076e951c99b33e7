using System;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// The face profile a stored distribution belongs to and whether it is active there.
    /// </summary>
    [Serializable]
    public class FaceProfileInfo
    {
        public Guid GUID;
        public bool Active = true;

        public FaceProfileInfo(Guid guid)
        {
            GUID = guid;
        }
    }

    public partial class DistributionInfo
    {
        /// <summary>
        /// The face profile this distribution is kept for in the database; not part of the binary format.
        /// </summary>
        [NonSerialized]
        public FaceProfileInfo FaceInfo;
    }

    public partial class DistributionInfoList
    {
        private ValueBasisEnum m_ValueBasis;
        private Guid m_UserDefinedDistributionID = Guid.Empty;

        public DistributionInfoList(ValueBasisEnum valueBasis, bool useFaceProfiles) : this(useFaceProfiles)
        {
            m_ValueBasis = valueBasis;
        }

        public ValueBasisEnum ValueBasis
        {
            get { return m_ValueBasis; }
            set { m_ValueBasis = value; }
        }

        /// <summary>
        /// The plug-in distribution of the list; setting it makes the list's type UserDefined.
        /// </summary>
        public Guid UserDefinedDistributionID
        {
            get { return m_UserDefinedDistributionID; }
            set
            {
                m_UserDefinedDistributionID = value;
                m_DistributionType = DistributionInfo.DistributionEnum.UserDefined;
            }
        }

        /// <summary>
        /// Adds the distribution under its own face profile, or as a plain entry when it has none.
        /// </summary>
        public int AddToList(DistributionInfo di)
        {
            if (di.FaceInfo == null)
                return Add(di);
            int index = AddToList(di.FaceInfo.GUID, di);
            FaceProfileInfos[index].Active = di.FaceInfo.Active;
            return index;
        }
    }
}
