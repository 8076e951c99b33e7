using System;

namespace SyvoLia.Baseclasses
{
    public partial class DistributionInfo
    {
        /// <summary>
        /// True while no parameter of the distribution is set (all are 0).
        /// </summary>
        public bool IsEmpty
        {
            get { return ValueList == null || Array.TrueForAll(ValueList, v => v == 0); }
        }
    }
}
