using System.Collections.Generic;
using SyvoLia;

namespace SimDataStorage
{
    public interface IProduction
    {
        ProductionTypeEnum ProductionType { get; }
        IProductionModule CreateSimProduction();
        /// <summary>
        /// The ref lists are shared across calls, so already checked cycles and collected location
        /// requirements accumulate.
        /// </summary>
        bool Verify(ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error);
        List<GrActivityCycleInformation> Cycles { get; }
    }
}
