using System;
using System.Linq;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    /// <summary>
    /// This class helps showing the DrillPatterns in a drop-down list
    /// </summary>
    public class DrillPatternInfo
    {
        public DrillPattern DrillPattern;
        public Guid DrillPatternGuid = Guid.Empty;

        /// <summary>
        /// Create the DrillPatternInfo from an existing DrillPattern
        /// </summary>
        /// <param name="drillPattern"></param>
        public DrillPatternInfo(DrillPattern drillPattern)
        {
            DrillPattern = drillPattern;
            // The guid is copied at construction, so it stays the same even if DrillPattern is
            // reassigned later.
            DrillPatternGuid = drillPattern.GUID;
        }


        /// <summary>
        /// Return the name of the DrillPattern instead of just calling ToString (which is default)
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Reads the name on every call, so a renamed pattern shows its new name.
            return DrillPattern.Name;
        }
    }
}
