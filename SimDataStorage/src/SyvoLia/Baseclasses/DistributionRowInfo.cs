/*
 * Groups one distribution, a distribution list, a face profile and a just-created flag into one
 * value so they travel together as a row.
 */
using System.Diagnostics.CodeAnalysis;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Struct, which contains a satz of infos about a distribution, used in face list
    /// </summary>
    public struct DistributionRowInfo
    {
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public DistributionInfo Distribution;
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public DistributionInfoList List;
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public FaceProfile Face;
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public bool CreatedNow;

        /// <summary>
        /// The list comes before the distribution here, which is the reverse of the field order, so
        /// check argument order when calling.
        /// </summary>
        public DistributionRowInfo(DistributionInfoList dil, DistributionInfo di, FaceProfile face, bool createdNow) 
        {
            this.Distribution = di;
            this.List = dil;
            this.Face = face;
            // A default-constructed instance leaves this false.
            this.CreatedNow = createdNow;
        }
    }
}
