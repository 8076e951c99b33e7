/*
 * Wraps a distribution type and a display name as a combo box item. ToString returns the name, so
 * the box shows it. The Guid constructor always sets the type to UserDefined and stores the id.
 */
using System;
using SyvoLia.Baseclasses;

namespace MineSimulator.Controls
{
    /// <summary>
    /// A distribution type as a combo box entry; user-defined distributions carry their id.
    /// </summary>
    public class DistributionInfoForPresentation
    {
        public DistributionInfo.DistributionEnum DistributionType;
        /// <summary>
        /// Stays Guid.Empty for built-in types, because only the Guid constructor sets it.
        /// </summary>
        public Guid DistributionID = Guid.Empty;
        public string Name;

        public DistributionInfoForPresentation(DistributionInfo.DistributionEnum distributionType, string name)
        {
            DistributionType = distributionType;
            Name = name;
        }

        public DistributionInfoForPresentation(Guid distributionID, string name)
            : this(DistributionInfo.DistributionEnum.UserDefined, name)
        {
            DistributionID = distributionID;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
