using System;

namespace SyvoLia.Baseclasses
{
    public partial class DistributionInfo
    {
        /// <summary>
        /// True when no parameter has been given a value.
        /// </summary>
        public bool IsEmpty
        {
            get { return ValueList == null || Array.TrueForAll(ValueList, v => v == 0); }
        }
    }
}
